/*
 * One block shape: on enable it reads its type from its own name, creates a hidden child GAShadow,
 * and refreshes that shadow's mesh every frame. The other methods switch what appears at the
 * block's spot: the block itself, a number marker with a line, a rim-outlined helper copy, or a
 * preview of another shape from GAScene.instance.shapes. Helper and preview copies are siblings
 * under the same parent and are destroyed when other modes are shown.
 */
using UnityEngine;

/*
 * 积木
 */
[ExecuteInEditMode]
public class GAShap : MonoBehaviour {
    public GAShadow shadow;
    public Vector3 screenPos; //在二维面板中的相对坐标
    public int type;
    public int index;
    public GameObject numObj;
    public GameObject line;
    private GameObject tmpShap;
    private GameObject helpShap;
    private Material helpMat;

    private MeshFilter mf;
    private MeshRenderer mr;
    private GAScene gas;

    /// <summary>
    /// Passing true creates the rim copy only when none exists; if a copy already exists, either
    /// true or false destroys it.
    /// </summary>
    public void ShowHelp(bool r) {
        if (helpMat == null) {
            helpMat = Resources.Load<Material>("Game/rim");
        }

        if (r && !helpShap) {
            helpShap = GameObject.Instantiate(GAScene.instance.shapes[type]);
            helpShap.SetActive(true);
            helpShap.transform.SetParent(transform.parent);
            helpShap.transform.localScale = transform.localScale;
            helpShap.transform.localEulerAngles = transform.localEulerAngles;
            helpShap.transform.localPosition = transform.localPosition;
            helpShap.GetComponent<MeshRenderer>().material = helpMat;
        }
        else if (helpShap) {
            Destroy(helpShap);
        }
    }

    /// <summary>
    /// Returns true only when num is 0 and a preview already existed, for example a preview present
    /// and ShowTmp(0) destroys it and returns true; every other case returns false.
    /// </summary>
    public bool ShowTmp(int num) {
        numObj.SetActive(num == 0);
        line.SetActive(num == 0);
        bool remove = true;
        if (tmpShap) {
            remove = false;
            Destroy(tmpShap);
        }

        // -1 keeps the stored index and reloads its number texture, undoing any right or wrong
        // texture.
        UpdateNum(-1);
        if (num == 0) {
            if (!remove) {
                return true;
            }
            else {
                return false;
            }
        }


        tmpShap = GameObject.Instantiate(GAScene.instance.shapes[num]);
        tmpShap.SetActive(true);
        tmpShap.transform.SetParent(transform.parent);
        //1x1 变成 2x2;2x2 变成 1x1
        float scale = 1f;
        float euler = 0f;
        float euler2 = 0f;
        // Only a change to or from type 7 alters the copy: scale times 2 or 0.5, a tilt of plus or
        // minus 90 degrees about x, then a turn of 180 degrees about local y.
        if (num == 7 && type != 7) {
            scale = 2f;
            euler = 90f;
            euler2 = 180f;
        }
        else if (num != 7 && type == 7) {
            scale = 0.5f;
            euler = -90f;
            euler2 = 180;
        }

        tmpShap.transform.localScale = transform.localScale * scale;
        Vector3 euler3 = transform.localEulerAngles;
        euler3.x += euler;
        tmpShap.transform.localEulerAngles = euler3;
        tmpShap.transform.Rotate(0, euler2, 0f);
        tmpShap.transform.localPosition = transform.localPosition;
        // Only a fresh preview grows in, from 70% to full size over 0.3 s; replacing an existing
        // one shows it at once.
        if (remove) {
            ScaleAnimation solve = tmpShap.GetComponent<ScaleAnimation>();
            solve.duration = 0.3f;
            solve.from = tmpShap.transform.localScale * 0.7f;
            solve.to = tmpShap.transform.localScale;
            solve.Play();
        }

        return false;
    }


    public void ShowResult(bool right) {
        Material mat = numObj.transform.Find("num").GetComponent<MeshRenderer>().material;

        mat.SetTexture("_MainTex", Resources.Load<Texture2D>("Game/N" + (right ? "r" : "w")));
        if (!right) {
            numObj.transform.localScale = Vector3.one * 1.5f;
            LeanTween.scale(numObj, Vector3.one, 0.5f);
        }
        else {
            numObj.transform.localScale = Vector3.one;
        }
    }

    public void ShowNum() {
        if (tmpShap) {
            Destroy(tmpShap);
        }

        if (helpShap) {
            Destroy(helpShap);
        }

        numObj.SetActive(true);
        line.SetActive(true);
        mr.enabled = false;
    }

    public void ShowShape() {
        if (tmpShap) {
            Destroy(tmpShap);
        }

        numObj.SetActive(false);
        line.SetActive(false);
        mr.enabled = true;
    }

    public void HideShape() {
        numObj.SetActive(false);
        line.SetActive(false);
        mr.enabled = false;
    }

    public void CreateLine() {
        Vector3 point1 = transform.position;
        Vector3 point2 = gas.GetPoint(point1);
    }

    /// <summary>
    /// Places a marker at the block's local position on the first call, then rebuilds the line with
    /// z scaled to the distance from the block's projected point to the marker, aimed at the
    /// marker.
    /// </summary>
    public void CreateNum(int index) {
        this.index = index;
        gas = GetComponentInParent<GAScene>();
        Vector3 point1 = transform.position;
        Vector3 point2 = gas.GetPoint(point1);

        if (numObj == null) {
            numObj = GameObject.Instantiate(Resources.Load<GameObject>("Game/num"), transform.parent);
            numObj.name = "num" + type;
            numObj.transform.localScale = Vector3.one;
            numObj.transform.localPosition = transform.localPosition;
            numObj.transform.localEulerAngles = Vector3.zero;
        }

        if (line) {
            // DestroyImmediate makes line compare equal to null right away, so the next check
            // builds a replacement in this same call.
            DestroyImmediate(line);
        }

        if (line == null) {
            line = GameObject.Instantiate(Resources.Load("Game/line"), transform.parent) as GameObject;
            line.name = "line" + type;
        }

        line.transform.localScale = new Vector3(0.002f, 0.002f, Vector3.Distance(point2, numObj.transform.position));
        line.transform.position = point2;
        line.transform.LookAt(numObj.transform);
    }

    /// <summary>
    /// Only a positive index replaces the stored one.
    /// </summary>
    public void UpdateNum(int index = -1) {
        if (index > 0) {
            this.index = index;
        }

        Material mat = numObj.transform.Find("num").GetComponent<MeshRenderer>().material;
        mat.SetTexture("_MainTex", Resources.Load<Texture2D>("Game/N" + this.index));
    }

    void OnEnable() {
        // The name must be one character followed by an integer, so a name like "s3" gives type 3;
        // any other form makes int.Parse throw.
        string tmp = name.Substring(1);
        type = int.Parse(tmp);
        gas = GetComponentInParent<GAScene>();

        mf = GetComponent<MeshFilter>();
        mr = GetComponent<MeshRenderer>();

        if (shadow == null || shadow.gameObject == null) {
            GameObject go = new GameObject("shadow");
            go.hideFlags = HideFlags.HideInHierarchy;
            go.transform.SetParent(transform, false);
            shadow = go.AddComponent<GAShadow>();
        }

        shadow.Init(mf.sharedMesh);
    }

    void Update() {
        if (shadow != null) {
            shadow.UpdateMesh(mf.sharedMesh);
        }
    }

    void OnDisable() {
        // The shadow object is removed only in edit mode; in play mode it is kept and reused on
        // the next OnEnable.
        if (shadow && !Application.isPlaying) {
            DestroyImmediate(shadow.gameObject);
        }
    }
}
