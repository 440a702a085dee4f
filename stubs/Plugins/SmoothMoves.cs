// Stand-in for SmoothMoves (Echo17), the 2D bone-animation renderer: animation states by name, mesh/bone colours
// and texture swaps are kept as plain state (nothing is drawn). Another collider entering this object's collider
// calls the registered collider trigger delegates.
using System.Collections.Generic;
using UnityEngine;

public class AnimationStateSM
{
	public float fps = 30f;
	public bool enabled;
}

public class ColliderTriggerEvent
{
	public Collider otherCollider;
}

public delegate void ColliderTriggerDelegate(ColliderTriggerEvent triggerEvent);

public class BoneAnimation : MonoBehaviour
{
	// what the scripts last set: whole-mesh colour, colour per bone, swapped textures ("atlas/texture" -> "atlas/texture")
	public Color meshColor = Color.white;
	public Dictionary<string, Color> boneColors = new Dictionary<string, Color>();
	public Dictionary<string, string> swappedTextures = new Dictionary<string, string>();

	Dictionary<string, AnimationStateSM> states;
	ColliderTriggerDelegate colliderTrigger;

	public AnimationStateSM this[string name]
	{
		get
		{
			if (states == null) states = new Dictionary<string, AnimationStateSM>();
			AnimationStateSM state;
			if (!states.TryGetValue(name, out state))
			{
				state = new AnimationStateSM();
				states[name] = state;
			}
			return state;
		}
	}

	public void Play(string name)
	{
		if (states != null)
		{
			foreach (AnimationStateSM s in states.Values) s.enabled = false;
		}
		this[name].enabled = true;
	}

	public void CrossFade(string name)
	{
		Play(name);
	}

	public void Stop(string name)
	{
		this[name].enabled = false;
	}

	public bool IsPlaying(string name)
	{
		return this[name].enabled;
	}

	public void SetMeshColor(Color color)
	{
		meshColor = color;
	}

	public void SetBoneColor(string boneName, Color color, float blendingWeight)
	{
		boneColors[boneName] = color;
	}

	public void SwapTexture(string originalAtlasName, string originalTextureName, string newAtlasName, string newTextureName)
	{
		swappedTextures[originalAtlasName + "/" + originalTextureName] = newAtlasName + "/" + newTextureName;
	}

	public void RestoreTextures()
	{
		swappedTextures.Clear();
	}

	public void RegisterColliderTriggerDelegate(ColliderTriggerDelegate triggerDelegate)
	{
		colliderTrigger += triggerDelegate;
	}

	void OnTriggerEnter(Collider other)
	{
		if (colliderTrigger == null) return;
		ColliderTriggerEvent e = new ColliderTriggerEvent();
		e.otherCollider = other;
		colliderTrigger(e);
	}
}
