// Part of the plug-in stand-ins: a device answers a native call on a later frame, through its
// plug-in's manager object. This hidden object plays that part for StoreKit and Game Center.
using System;
using System.Collections;
using UnityEngine;

internal class NativeCallbacks : MonoBehaviour
{
	static NativeCallbacks s_instance;

	internal static void Later(Action answer)
	{
		if (!s_instance)
			s_instance = new GameObject("NativeCallbacks").AddComponent<NativeCallbacks>();
		s_instance.StartCoroutine(Answer(answer));
	}

	static IEnumerator Answer(Action answer)
	{
		yield return null;
		answer();
	}
}
