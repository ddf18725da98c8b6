/*
 * Flips the attached mesh's texture horizontally once, at Start, by mapping each UV (u, v) to (1 -
 * u, v).
 */
using UnityEngine;
 
public class SphereMirror : MonoBehaviour {
 
void Start ()
{
        Vector2[] uvs = transform.GetComponent<MeshFilter> ().mesh.uv;
        for (int i = 0; i < uvs.Length; i++) {
            uvs [i] = new Vector2 (1 - uvs [i].x, uvs [i].y);
        }
        // The edited array must be assigned back for the mesh to use it.
        transform.GetComponent<MeshFilter> ().mesh.uv = uvs;
}
 
// Update is called once per frame
void Update () {
 
}
}
