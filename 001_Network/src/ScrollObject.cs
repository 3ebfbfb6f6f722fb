/*
 * Item-side buttons: AddObject and DeleteObject get a ScrollViewControl from this object's
 * grandparent and ask it to add AddPrefab or to delete this object.
 */
using UnityEngine;

public class ScrollObject : MonoBehaviour 
{
    public GameObject AddPrefab;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void AddObject()
    {
        ScrollViewControl control = transform.parent.gameObject.transform.parent.gameObject.GetComponent<ScrollViewControl>();
        control.AddObjectPrefab(AddPrefab);
    }

    public void DeleteObject()
    {
        ScrollViewControl control = transform.parent.gameObject.transform.parent.gameObject.GetComponent<ScrollViewControl>();
        control.DeleteObject(this.gameObject);
    }

}
