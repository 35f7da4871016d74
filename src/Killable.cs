using UnityEngine;

namespace allazo
{
    /// <summary>
    /// Anything a damage collider or a Health at 0 can kill.
    /// </summary>
    public interface Killable
    {
        void Kill();
    }
}
