/*
 * Empty Unity component that can be attached but defines no behavior.
 */
using UnityEngine;
using UnityEngine.Advertisements;


public class GameManager : MonoBehaviour {
}
