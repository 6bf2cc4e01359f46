// Stand-in for iTween: ScaleFrom and MoveFrom with Hash arguments. After the delay the object takes the given
// scale or position, then goes back to where it was over the time (linearly: the ease types are only names).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInOutBounce, easeOutBack, easeOutBounce }

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void ScaleFrom(GameObject target, Hashtable args) => target.AddComponent<iTween>().StartCoroutine(From(target.transform, args, true));
    public static void MoveFrom(GameObject target, Hashtable args) => target.AddComponent<iTween>().StartCoroutine(From(target.transform, args, false));

    static float Get(Hashtable args, string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

    static IEnumerator From(Transform target, Hashtable args, bool scale)
    {
        yield return new WaitForSeconds(Get(args, "delay", 0));
        Vector3 to = scale ? target.localScale : target.position;
        var from = new Vector3(Get(args, "x", to.x), Get(args, "y", to.y), Get(args, "z", to.z));
        float time = Get(args, "time", 1);
        for (float t = 0; t <= time; t += Time.deltaTime)
        {
            var at = from + (to - from) * (t / time);
            if (scale) target.localScale = at; else target.position = at;
            yield return null;
        }
        if (scale) target.localScale = to; else target.position = to;
    }
}
