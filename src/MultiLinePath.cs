using UnityEngine;
using System.Collections.Generic;

public class MultiLinePath : MonoBehaviour {

    public List<LinePath> linePaths;

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }
}
