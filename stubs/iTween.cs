// Stand-in for the iTween tweening library: Hash pairs its arguments, MoveTo puts the object at the
// x, y, z it is given at once (no tween over time here).
using System.Collections;
using UnityEngine;

public class iTween
{
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) =>
        target.transform.position = new Vector3((float)args["x"], (float)args["y"], (float)args["z"]);
}
