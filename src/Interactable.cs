using UnityEngine;

namespace allazo
{
    /// <summary>
    /// Anything Mom can use with a right click while facing it.
    /// </summary>
    public interface Interactable
    {
        void InteractionAction(GameObject interactor);
    }
}
