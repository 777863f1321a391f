/*
 * Projects points onto a wall along rays from a light. GetPoint casts from the light through a
 * point and intersects the plane that passes through the wall's position with the wall's forward
 * as its normal. Awake stores the latest instance in a static field.
 */
using UnityEngine;

public class GAScene : MonoBehaviour {

    public GameObject light;
    public GameObject wall;
    public Camera camera;
    public GameObject[] shapes;

    public static GAScene instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 计算射线和平面的交点
    /// </summary>
    /// <param name="p">光源射线经过的点</param>
    public Vector3 GetPoint(Vector3 p)
    {
        var ray = new Ray(light.transform.position, (p - light.transform.position).normalized);
        Vector3 planePoint = wall.transform.position;
        Vector3 planeNormal = wall.transform.forward;
        return GetPoint(ray, planePoint, planeNormal);
    }

    public Vector3 GetPoint(Ray ray, Vector3 planePoint, Vector3 planeNormal)
    {
        // With origin 0, direction (0,0,1) and a wall at (0,0,5) facing (0,0,-1), t is 5 and the
        // hit is (0,0,5).
        float t = Vector3.Dot(planeNormal, (planePoint - ray.origin)) / Vector3.Dot(planeNormal, ray.direction);
        //如果射线与向量方向相同，有交点  
        if (t > 0)
        {
            return (ray.origin + ray.direction * t);
        }
        else
        {
            return Vector3.zero;
        }
    }
}
