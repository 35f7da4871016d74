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

        /// <summary>True from a new destination until the next step works out its path.</summary>
        public bool pathPending { get; private set; }

        /// <summary>As of the last step; infinity while no path is known.</summary>
        public float remainingDistance { get; private set; } = Mathf.Infinity;

        public bool SetDestination(Vector3 target)
        {
            pathPending = pathPending || !destination.Equals(target);
            destination = target;
            return true;
        }

        internal void Step()
        {
            if (enabled && destination != null)
            {
                if (!isStopped)
                {
                    float step = speed * Time.deltaTime;
                    Vector3 to = destination.Value - transform.position;
                    transform.position = to.magnitude <= step ? destination.Value : transform.position + to.normalized * step;
                }
                remainingDistance = (destination.Value - transform.position).magnitude;
                pathPending = false;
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
