// Stand-in for the common ExtDebug helper: draws a box's edges with Debug.DrawLine.
using UnityEngine;

public static class ExtDebug
{
    public static void DrawBox(Vector3 origin, Vector3 halfExtents, Quaternion orientation, Color color)
    {
        Vector3[] corner = new Vector3[8];
        for (int i = 0; i < 8; i++)
        {
            Vector3 local = new Vector3((i & 1) == 0 ? -halfExtents.x : halfExtents.x, (i & 2) == 0 ? -halfExtents.y : halfExtents.y, (i & 4) == 0 ? -halfExtents.z : halfExtents.z);
            corner[i] = origin + orientation * local;
        }
        // Corners that differ in one bit share an edge.
        for (int i = 0; i < 8; i++)
            for (int bit = 1; bit < 8; bit <<= 1)
                if ((i & bit) == 0) Debug.DrawLine(corner[i], corner[i | bit], color);
    }
}
