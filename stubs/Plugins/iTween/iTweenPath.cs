// Stand-in for the iTween plug-in's iTweenPath (no registry serves it): a named list of points that
// tweens follow, found by name while its object is enabled.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    private static Dictionary<string, iTweenPath> s_paths = new Dictionary<string, iTweenPath>();

    public string pathName = "";

    public List<Vector3> nodes = new List<Vector3>();

    public int nodeCount
    {
        get { return nodes.Count; }
    }

    void OnEnable()
    {
        s_paths[pathName.ToLower()] = this;
    }

    void OnDisable()
    {
        iTweenPath path;
        if (s_paths.TryGetValue(pathName.ToLower(), out path) && path == this)
        {
            s_paths.Remove(pathName.ToLower());
        }
    }

    /// <summary>The points of the enabled path with this name, or null.</summary>
    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath path;
        if (requestedName != null && s_paths.TryGetValue(requestedName.ToLower(), out path))
        {
            return path.nodes.ToArray();
        }
        return null;
    }
}
