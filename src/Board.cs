/*
 * Holds waypoint arrays assigned in the Inspector: the shared track, a path for each of the four
 * colors, and each color's home positions. Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Board : MonoBehaviour {

    public Transform[] path;
    public Transform[] redPath;
    public Transform[] greenPath;
    public Transform[] bluePath;
    public Transform[] YellowPath;

    public Transform[] redHomePositions;
    public Transform[] greenHomePositions;
    public Transform[] blueHomePositions;
    public Transform[] yellowHomePositions;

    void Start() {

    }
	
    void Update()
    {
    }
}
