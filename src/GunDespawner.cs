using UnityEngine;

namespace allazo
{
    /// <summary>
    /// Hides the gun when its state is entered; AnimatorController hands it the gun.
    /// </summary>
    public class GunDespawner : StateMachineBehaviour
    {
        public GameObject gun;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            gun.SetActive(false);
        }
    }
}
