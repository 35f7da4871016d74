/*
 * Lists the three kinds of pickup; Yard names each pickup object after its value.
 */
using UnityEngine;

namespace allazo
{
    public enum PickableItemTypes
    {
        food,
        scraps,
        bullets
    }
}
