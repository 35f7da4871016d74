// A plain stand-in for the engine, not the engine itself: UI, text, navigation and scenes.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Color color;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight to its destination; there is no navigation mesh.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public float remainingDistance => destination == null ? 0 : (destination.Value - transform.position).magnitude;

        internal void Step()
        {
            if (enabled && !isStopped && destination != null)
            {
                float step = speed * Time.deltaTime;
                Vector3 to = destination.Value - transform.position;
                transform.position = to.magnitude <= step ? destination.Value : transform.position + to.normalized * step;
            }
        }
    }

    public class NavMeshObstacle : Behaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The index of the scene last asked for, -1 for none.</summary>
        public static int lastLoaded = -1;

        /// <summary>Ends this scene; no other scene is built here.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            lastLoaded = sceneBuildIndex;
            Engine.End();
        }
    }
}
