/*
 * Holds the names the scripts and Yard look up: input axes, animator parameters and animator
 * states. Yard builds the Mom and baby animators from these same fields, so a changed value must
 * still match the states and transitions registered there.
 */
using UnityEngine;

namespace allazo
{
    /// <summary>
    /// Input axes, animator parameters and animator states the scripts share.
    /// </summary>
    public static class StaticVariables
    {
        /// <summary>
        /// The stub Input.GetAxis reads "Horizontal" as D and A; it reads any other name as W and
        /// S.
        /// </summary>
        public static string horizontal = "Horizontal";
        public static string vertical = "Vertical";

        public static string animArmed = "armed";
        public static string canMove = "canMove";
        public static string animRun = "run";
        public static string animHorizontal = "horizontal";
        public static string animVertical = "vertical";

        public static string flyDeath = "flyDeath";
        public static string babyFrantic = "babyFrantic";
        public static string babyIdle = "babyIdle";
        public static string babyCrawling = "babyCrawling";
    }
}
