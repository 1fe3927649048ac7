using System.Collections;
using UnityEngine;

/// <summary>
/// Class which performs async scene changes, rather than when anyone calls Application.LoadLevel / Node.LoadNode.
/// This allows us to lock-out certain actions during the dead time between when we want to change scenes and when
/// the scene actually loads.
/// </summary>
[AddComponentMenu("")]
public class SceneLoader : MonoBehaviour
{
    // Static
    private static SceneLoader s_instance;
    public static float LoadSceneThroughBlack(string sceneName)
    {
        if (s_instance == null)
        {
            Debug.LogError("SceneLoader has no instance.");
            return 0f;
        }
        
        s_instance.StartCoroutine(s_instance.Go(sceneName));
        return 0.01f;
    }
    public static float LoadSceneThroughWhite(string sceneName)
    {
        if (s_instance == null)
        {
            Debug.LogError("SceneLoader has no instance.");
            return 0f;
        }

        s_instance.StartCoroutine(s_instance.GoWhite(sceneName));
        return 0.1f;
    }


    // Adapters
    IEnumerator Go(string sceneName)
    {
		SkippableLockout.Add();
		
        yield return FullscreenFader.FadeToBlack();
        Node.LoadNode(sceneName);
		
		SkippableLockout.Subtract();
		
        yield return FullscreenFader.FadeFromBlack();
    }

    IEnumerator GoWhite(string sceneName)
    {
		SkippableLockout.Add();
		
        yield return FullscreenFader.FadeToWhite();
        Node.LoadNode(sceneName);
		
		SkippableLockout.Subtract();
		
        yield return FullscreenFader.FadeFromWhite();
    }

    void Awake()
    {
        if (s_instance != null)
        {
            Debug.LogWarning("Multiple instances of SceneLoader");
            return;
        }
        s_instance = this;
    }
}
