/*
 * Sends the stored stars of every level as JSON, with a device id, in a form POST to host. It then
 * writes the star table the server returns through JModel.SaveStars. The callback runs after a
 * successful save or after a network error. If decoding or saving throws, the error is logged and
 * cb is not called.
 */
using System;
using System.Collections;
using UnityEngine;
using XUPorterJSON;

public class HTTPMng : MonoBehaviour
{

    public static HTTPMng instance;
    public string host = "http://apis.scores-server.example/uploadShadowScore";
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    public void UploadScore(string did,Action cb)
    {
        WWWForm form = new WWWForm();
        form.AddField("did", did);
        string stars = MiniJSON.jsonEncode(JModel.GetStars());
        form.AddField("stars",stars);
        Debug.LogFormat("Post:{0}, did:{1},stars:{2} ",host,did,stars);
        // The coroutine runs on the static instance, so Awake must have set it first.
        instance.StartCoroutine(Post(form, (json) => {
            try
            {
                Debug.Log("UpLoad Score suc rst is: " + json);
                var rst = (Hashtable)MiniJSON.jsonDecode(json);
                JModel.SaveStars(rst);
                cb();
            }
            catch (Exception e)
            {
                Debug.LogError("Json Decode Error " + e.Message);
            }
        }, () =>
        {
            Debug.LogError("Upload Score Failed");
            cb();
        }));
    }

    IEnumerator Post(WWWForm form,Action<string> cb,Action error)
    {
        using (WWW www = new WWW(host, form))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                cb(www.text);
            }
            else
            {
                Debug.LogError(www.text);
                error();
            }
        }
    }
}
