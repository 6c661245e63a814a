// Stand-in for the Unity engine (UnityEngine), which can't be had here: its plain types, only what
// the game's scripts call. Sprites are blank placeholders, and no sound is played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

  public struct Vector2 {
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 zero { get { return new Vector2(0, 0); } }

    public static float Distance(Vector2 a, Vector2 b) {
      return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    }

    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
  }

  public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator *(float d, Vector3 a) { return a * d; }
    public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
      return a + (b - a) * Math.Clamp(t, 0, 1);
    }
  }

  public struct Quaternion {
    public static Quaternion identity { get { return new Quaternion(); } }
  }

  public struct Color {
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color white { get { return new Color(1, 1, 1); } }
    public static Color gray { get { return new Color(.5f, .5f, .5f); } }
  }

  public enum KeyCode { Escape, Mouse0 }

  public static class Input {
    internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

    public static Vector3 mousePosition { get; internal set; }

    public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
  }

  public static class Time {
    public static float deltaTime { get { return 1f / 60; } }
  }

  public static class Random {
    static System.Random random = new System.Random();

    public static void InitState(int seed) { random = new System.Random(seed); }

    // The maximum is excluded.
    public static int Range(int min, int max) { return min < max ? random.Next(min, max) : min; }
  }

  public static class Application {
    public static event Action quitting;

    public static void Quit() { quitting?.Invoke(); }
  }

  [AttributeUsage(AttributeTargets.Field)]
  public class SerializeField : Attribute {
  }

  public sealed class WaitForSeconds {
    internal readonly float seconds;

    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }

  // Screen and world are one here.
  public class Camera : Behaviour {
    public static Camera main {
      get { return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == "MainCamera")?.GetComponent<Camera>(); }
    }

    public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
  }

  public class Collider2D : Behaviour {
  }

  public class CircleCollider2D : Collider2D {
    public float radius = .5f;
  }

  public struct RaycastHit2D {
    public Collider2D collider { get; internal set; }

    public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
  }

  public static class Physics2D {
    // The enabled collider of an active object that holds the point, the one nearest the camera
    // (lowest z) first.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
      var hits = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<CircleCollider2D>())
          .Where(c => c.enabled && Vector2.Distance(origin, c.transform.position) <= c.radius);
      return new RaycastHit2D { collider = hits.OrderBy(c => c.transform.position.z).FirstOrDefault() };
    }
  }

  public class Sprite : Object {
  }

  public class SpriteRenderer : Component {
    public Sprite sprite;
    public Color color = Color.white;
  }

  public class AudioSource : Behaviour {
    public void Play() {
    }

    public void Stop() {
    }
  }

  public class Animator : Behaviour {
  }
}

namespace UnityEngine.UI {

  public class Text : UnityEngine.Behaviour {
    public string text;
  }
}

// Only named by `using` lines in the scripts.
namespace UnityEngine.SceneManagement {

  public static class SceneManager {
  }
}

namespace UnityEngine.Advertisements {

  public static class Advertisement {
  }
}
