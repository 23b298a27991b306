// Stand-in for iTween: MoveTo moves the object in a straight line over "time", then sends
// "oncomplete" to "oncompletetarget". Ease types are not applied.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
    }

    private Hashtable args;
    private Vector3 from;
    private float elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.from = target.transform.position;
    }

    private void Update()
    {
        float time = args["time"] is float t ? t : 1f;
        elapsed += Time.deltaTime;
        float k = elapsed >= time ? 1f : elapsed / time;
        // Only a Vector3 under "position" is read, unlike the real iTween, which also takes a
        // Transform there and other keys such as "x" or "speed".
        Vector3 to = (Vector3)args["position"];
        transform.position = from + (to - from) * k;
        if (k >= 1f)
        {
            Destroy(this);
            GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
            receiver.SendMessage((string)args["oncomplete"]);
        }
    }
}
