using UnityEngine;

public class ProgressBarManager : MonoBehaviour
{
    public GameObject _progressObject;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        _progressObject.transform.Rotate(Vector3.forward*Time.deltaTime*150);
	}
}
