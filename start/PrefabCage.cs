// The electoon cage and the cage medal head, as the Resources prefabs "cage_lums" and "cageMedal_head" hold them.
using UnityEngine;

public static partial class Scenes
{
	static void CagePrefabs()
	{
		// The cage: its chain is the first skinned mesh (init hides its first material when the loader has no chain).
		GameObject cage = Obj("cage_lums");
		cage.AddComponent<Animator>();
		Obj("cage_chain", cage.transform).AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Standard")) { name = "cage_chain" } };
		Obj("cage_body", cage.transform).AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Standard")) { name = "cage_body" } };
		GameObject kickable = Obj("cage_kickable", cage.transform, 0, 1.5f);
		kickable.AddComponent<cage_lums>();
		BoxCollider hit = kickable.AddComponent<BoxCollider>();
		hit.isTrigger = true;
		hit.size = new Vector3(3, 3, 3);

		// The caged electoons, facing three ways.
		for (int i = 0; i < 3; i++)
		{
			GameObject toon = Obj("electoon_0" + (i + 1), cage.transform, i - 1f, 1f);
			toon.transform.localRotation = Quaternion.Euler(0, i * 120, 0);
			toon.AddComponent<Animator>();
			toon.AddComponent<Rigidbody>();
			toon.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1f, 0.6f);
			toon.AddComponent<electoon>();
		}

		// The yellow lum (worth 5) the broken cage releases; asleep until then.
		GameObject lum = Obj("lums_yellow", cage.transform, 0, 1.5f);
		lum.AddComponent<MeshRenderer>();
		lum.AddComponent<ParticleSystem>();
		lum.AddComponent<SphereCollider>().isTrigger = true;
		lums yellow = lum.AddComponent<lums>();
		yellow.lums_sound = Clip("lums_sound");
		yellow.lums_red_sound = Clip("lums_red_sound");
		lum.SetActive(false);

		// The level's end sign, brought in by the cage whose loader says end_sign.
		GameObject sign = Obj("end_sign", cage.transform, 0, 0, 6);
		sign.tag = "end_sign";
		BoxCollider signBox = sign.AddComponent<BoxCollider>();
		signBox.isTrigger = true;
		signBox.size = new Vector3(3, 4, 1);
		signBox.center = new Vector3(0, 2, 0);
		sign.AddComponent<end_sign>();
		sign.SetActive(false);
		Engine.AddPrefab("cage_lums", cage);

		// The electoon head of the cage medal, put into a "pinkHead_0N" slot per cage.
		GameObject head = Obj("cageMedal_head");
		head.AddComponent<Animator>();
		head.AddComponent<cageMedal_head>();
		Engine.AddPrefab("cageMedal_head", head);
	}
}
