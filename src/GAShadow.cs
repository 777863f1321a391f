/*
 * Builds a flattened copy of a source mesh: each vertex goes to world space, through the parent
 * GAScene's GetPoint, and back to local space, drawn with an unlit projection material. Init must
 * run before UpdateMesh, because its Check call fills the renderer and scene references that
 * UpdateMesh uses.
 */
using UnityEngine;


public class GAShadow : MonoBehaviour {
    private MeshFilter mf;
    private MeshRenderer mr;
    private Mesh mesh;
    private Material mat;
    private GAScene gas;

    /// <summary>
    /// Adds a MeshFilter or MeshRenderer only when one is missing, so later calls never find them
    /// null.
    /// </summary>
    private void Check() {
        mf = GetComponent<MeshFilter>();
        if (mf == null) {
            mf = gameObject.AddComponent<MeshFilter>();
        }

        mr = GetComponent<MeshRenderer>();
        if (mr == null) {
            mr = gameObject.AddComponent<MeshRenderer>();
        }


        if (gas == null) {
            gas = GetComponentInParent<GAScene>();
        }
    }


    public void Init(Mesh m) {
        Check();
        UpdateMesh(m);

        if (mat == null) {
            mat = new Material(Shader.Find("Unlit/ShadowProjection"));
        }
        mr.enabled = true;
        mr.material = mat;
    }

    public void UpdateMesh(Mesh m) {
        if (mesh == null) {
            mesh = new Mesh();
            mf.mesh = mesh;
        }

        Vector3[] vs = m.vertices;
        for (int i = 0; i < vs.Length; i++) {
            Vector3 v = vs[i];
            v = gas.GetPoint(transform.TransformPoint(v));
            v = transform.InverseTransformPoint(v);
            vs[i] = v;
        }

        mesh.vertices = vs;
        mesh.uv = m.uv;
        mesh.triangles = m.triangles;
    }
}
