// Stand-in for the Unity engine (UnityEngine), which can't be had here: only what the game's
// scripts call, written from those calls. Engine.cs holds the host's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

  public class Object {
    private string objectName;
    internal bool destroyed;

    public virtual string name { get { return objectName; } set { objectName = value; } }

    // As in Unity, a destroyed object counts as null.
    static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
    public static implicit operator bool(Object o) { return Alive(o); }
    public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || !Alive(a) && !Alive(b); }
    public static bool operator !=(Object a, Object b) { return !(a == b); }

    public static GameObject Instantiate(GameObject original) {
      return Instantiate(original, original.transform.position, Quaternion.identity);
    }

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
      var copy = original.CopyTo(null);
      copy.name = original.name + "(Clone)";
      copy.transform.position = position;
      foreach (var behaviour in copy.transform.GetComponentsInChildren<MonoBehaviour>(true)) {
        behaviour.Call("Awake");
      }
      return copy;
    }

    // Takes effect at the end of the frame.
    public static void Destroy(GameObject obj) {
      if (obj) {
        Engine.destroys.Add(obj);
      }
    }
  }

  public sealed class GameObject : Object {
    internal readonly List<Component> components = new List<Component>();
    private bool active = true;
    internal bool prefab;
    public string tag = "Untagged";
    public Transform transform { get; }

    public GameObject(string name) {
      this.name = name;
      transform = new Transform { gameObject = this };
      components.Add(transform);
      Engine.objects.Add(this);
    }

    public bool activeSelf { get { return active; } }
    public bool activeInHierarchy {
      get { return active && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }
    internal bool InPrefab { get { return prefab || transform.parent != null && transform.parent.gameObject.InPrefab; } }

    public void SetActive(bool value) { active = value; }

    public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

    public T AddComponent<T>() where T : Component, new() {
      var component = new T { gameObject = this };
      components.Add(component);
      if (!InPrefab) {
        (component as MonoBehaviour)?.Call("Awake");
      }
      return component;
    }

    // Copies serialized fields only, as Unity does; the rest take their initial values.
    internal GameObject CopyTo(Transform parent) {
      var copy = new GameObject(name) { tag = tag, active = active };
      copy.transform.parent = parent;
      copy.transform.localPosition = transform.localPosition;
      foreach (var component in components.Where(c => !(c is Transform))) {
        var clone = (Component)Activator.CreateInstance(component.GetType());
        for (var t = component.GetType(); t != typeof(Component); t = t.BaseType) {
          foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
            if (Engine.Serialized(field)) {
              field.SetValue(clone, field.GetValue(component));
            }
          }
        }
        clone.gameObject = copy;
        copy.components.Add(clone);
      }
      foreach (var child in transform.children) {
        child.gameObject.CopyTo(copy.transform);
      }
      return copy;
    }

    internal void MarkDestroyed() {
      destroyed = true;
      Engine.objects.Remove(this);
      foreach (var component in components) {
        component.destroyed = true;
      }
      foreach (var child in transform.children) {
        child.gameObject.MarkDestroyed();
      }
    }
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
    public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

    public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    public T[] GetComponents<T>() { return gameObject.components.OfType<T>().ToArray(); }
    public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

    // Itself and its children; inactive ones only when asked, as in Unity.
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
      var found = new List<T>();
      if (includeInactive || gameObject.activeInHierarchy) {
        found.AddRange(GetComponents<T>());
        foreach (var child in transform.children) {
          found.AddRange(child.GetComponentsInChildren<T>(includeInactive));
        }
      }
      return found.ToArray();
    }

    // Calls the method on every script of this object and of each parent; active objects only.
    public void SendMessageUpwards(string methodName, object value = null) {
      if (!gameObject.activeInHierarchy) {
        return;
      }
      for (var t = transform; t != null; t = t.parent) {
        foreach (var behaviour in t.GetComponents<MonoBehaviour>()) {
          behaviour.Call(methodName, value);
        }
      }
    }
  }

  public class Transform : Component {
    internal readonly List<Transform> children = new List<Transform>();
    private Transform parentTransform;
    public Vector3 localPosition;

    public Vector3 position {
      get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
      set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
    }

    // Setting the parent keeps the world position.
    public Transform parent {
      get { return parentTransform; }
      set {
        var world = position;
        parentTransform?.children.Remove(this);
        parentTransform = value;
        parentTransform?.children.Add(this);
        position = world;
      }
    }
  }

  public class Behaviour : Component {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour {
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    internal bool started;

    // Finds the method by name, private ones too; one returning IEnumerator starts as a coroutine.
    internal void Call(string methodName, object value = null) {
      MethodInfo method;
      if (!methods.TryGetValue((GetType(), methodName), out method)) {
        method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        methods[(GetType(), methodName)] = method;
      }
      if (method == null) {
        return;
      }
      try {
        var result = method.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null);
        if (result is IEnumerator routine) {
          StartCoroutine(routine);
        }
      }
      catch (TargetInvocationException e) {
        Engine.Log(e.InnerException);
      }
    }

    public Coroutine StartCoroutine(IEnumerator routine) {
      var coroutine = new Coroutine { owner = this, routine = routine };
      coroutine.Step();
      return coroutine;
    }

    public void Invoke(string methodName, float time) {
      InvokeRepeating(methodName, time, 0);
    }

    public void InvokeRepeating(string methodName, float time, float repeatRate) {
      StartCoroutine(Invoking(methodName, time, repeatRate));
    }

    IEnumerator Invoking(string methodName, float time, float repeatRate) {
      yield return new WaitForSeconds(time);
      Call(methodName);
      while (repeatRate > 0) {
        yield return new WaitForSeconds(repeatRate);
        Call(methodName);
      }
    }

    public static void print(object message) {
      Console.WriteLine(message);
    }
  }

  public sealed class Coroutine {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal double wakeAt;
    internal long readyFrame;

    // Runs to the next yield, then waits at least until the next frame.
    internal void Step() {
      try {
        if (!routine.MoveNext()) {
          return;
        }
      }
      catch (Exception e) {
        Engine.Log(e);
        return;
      }
      var wait = routine.Current as WaitForSeconds;
      wakeAt = Engine.time + (wait == null ? 0 : wait.seconds);
      readyFrame = Engine.frame + 1;
      Engine.coroutines.Add(this);
    }
  }
}
