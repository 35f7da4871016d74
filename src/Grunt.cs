using UnityEngine;

namespace allazo
{
    /// <summary>
    /// Enemy marker with no behaviour of its own.
    /// </summary>
    public class Grunt : MonoBehaviour
    {


        // Start is called before the first frame update
        void Start()
        {


        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
