// Stand-in for the lane mirror renderer (a planar reflection that Unity would draw): no drawing here;
// the mirror is on while this component is enabled.
using UnityEngine;

public class MirrorReflection : MonoBehaviour
{
}
