// Stand-in for the common ExtDebug helper, which draws a box's edges in the editor: nothing is
// drawn here.
using UnityEngine;

public static class ExtDebug
{
    public static void DrawBox(Vector3 origin, Vector3 halfExtents, Quaternion orientation, Color color)
    {
    }
}
