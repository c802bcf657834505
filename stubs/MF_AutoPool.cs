// Stand-in for the MF_AutoPool object pool: Spawn reuses an inactive clone of the prefab or makes a
// new one, places it and activates it; Despawn deactivates it.
using System.Collections.Generic;
using UnityEngine;

public static class MF_AutoPool {
    internal static readonly Dictionary<GameObject, List<GameObject>> pool = new Dictionary<GameObject, List<GameObject>>();

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation) {
        if (!pool.TryGetValue(prefab, out List<GameObject> clones)) pool[prefab] = clones = new List<GameObject>();
        clones.RemoveAll(c => c == null);
        GameObject obj = clones.Find(c => !c.activeSelf);
        if (obj == null) {
            obj = Object.Instantiate(prefab, position, rotation);
            clones.Add(obj);
        } else {
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            obj.SetActive(true);
        }
        return obj;
    }

    public static void Despawn(GameObject obj) { obj.SetActive(false); }
}
