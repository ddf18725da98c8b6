/*
 * Draws nothing: after the base fill the mesh is cleared, so only the Graphic's rectangle remains,
 * for example as a raycast target.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonTouchRangeSetter : Graphic
{
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        base.OnPopulateMesh(vh);
        vh.Clear();
    }
}
