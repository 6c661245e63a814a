/*
 * Shows a clickable die: a click on its collider, while it is enabled and not already rolling,
 * sends OnRollTheDice up the hierarchy, and Roll then flips through random faces, leaving the last
 * one in Value. Disable and Enable gate clicks and grey the sprite.
 */
using System.Collections;
using UnityEngine;

public class Dice2D : MonoBehaviour {

  [SerializeField] public Sprite[] faces;
  
  public int Value { get; set; }
  private bool isActive;
  private bool isRolling;

  private AudioSource diceSFX;

  private void Start() {
    isRolling = false;
    diceSFX = GetComponent<AudioSource>();
  }

  private void Update() {
    // Roll if clicked
    if (Input.GetKeyDown(KeyCode.Mouse0)) {
      // Try hit dice
      var hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
      if (hit) {
        // The zero-length ray only reports the collider under the cursor, and the hit counts only
        // if that object has this die's name.
        if (!isRolling && hit.collider.gameObject.name == transform.name && isActive)
          SendMessageUpwards("OnRollTheDice");
      }
    }
  }

  public IEnumerator Roll() {
    // Roll some faces
    isRolling = true;
    diceSFX.Play();

    // Roll the dice
    for (var i = 0; i < 5; i++) {
      RollFace();
      yield return new WaitForSeconds(0.1f);
    }

    diceSFX.Stop();
    isRolling = false;
  }

  private void RollFace() {
    // Choose 1 - 6
    var value = Random.Range(0, 100);
    if (value >= 0 && value <= 20) {
      GetComponent<SpriteRenderer>().sprite = faces[6];
      Value = 6;
    }

    else if (value >= 51 && value <= 60) {
      GetComponent<SpriteRenderer>().sprite = faces[5];
      Value = 5;
    }

    else if (value >= 61 && value <= 70) {
      GetComponent<SpriteRenderer>().sprite = faces[4];
      Value = 4;
    }

    else if (value >= 71 && value <= 80) {
      GetComponent<SpriteRenderer>().sprite = faces[3];
      Value = 3;
    }

    else if (value >= 81 && value <= 90) {
      GetComponent<SpriteRenderer>().sprite = faces[2];
      Value = 2;
    }

    else if (value >= 91 && value <= 100) {
      GetComponent<SpriteRenderer>().sprite = faces[1];
      Value = 1;
    }

    else {
      var index = Random.Range(1, 6);
      GetComponent<SpriteRenderer>().sprite = faces[index];
      Value = index;
    }
  }

  public void Disable() {
    isActive = false;
    GetComponent<SpriteRenderer>().color = Color.gray;
  }

  public void Enable() {
    isActive = true;
    GetComponent<SpriteRenderer>().color = Color.white;
  }

  public void SetValue(int value) {
    Value = value;
    GetComponent<SpriteRenderer>().sprite = faces[value];
  }

}
