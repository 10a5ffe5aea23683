/*
 * Creates scene objects and fills components the way a loaded scene and its Inspector would. Obj,
 * Add, MakeButton and ButtonOn create objects, optionally under a parent. Fill works through a
 * queue of components; for each null serialized UnityEngine.Object field or array, it calls Blank,
 * which makes assets, GameObjects, transforms, buttons or new components. New components are
 * queued so their own fields get filled as well. Prefab registers a root with Resources under its
 * path, Child finds or creates nested children, and FindAll matches live objects by their chain of
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GymHost
{
    /// <summary>
    /// What a Unity scene and its Inspector would have given the game's code: objects with
    /// components, every serialized field filled with a blank object named after it, and blank
    /// placeholder prefabs registered under their resource paths.
    /// </summary>
    public static class SceneKit
    {
        public static GameObject Obj(string name, Component parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            // With false, the new object keeps a zero local position under its parent.
            if (parent != null) go.transform.SetParent(parent.transform, false);
            // An inactive object hides its whole subtree.
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(string name, Component parent = null, bool active = true) where T : Component
        {
            return Obj(name, parent, active).AddComponent<T>();
        }

        public static Button MakeButton(string name, Component parent)
        {
            // Always a new object; ButtonOn below adds only what an existing object lacks.
            GameObject go = Obj(name, parent);
            go.AddComponent<Image>().material = new Material { name = name };
            Add<Text>("Text", go.transform);
            return go.AddComponent<Button>();
        }

        public static Button ButtonOn(GameObject go)
        {
            if (go.GetComponent<Image>() == null) go.AddComponent<Image>().material = new Material { name = go.name };
            if (go.GetComponentInChildren<Text>() == null) Add<Text>("Text", go.transform);
            // An existing Button is reused, so calling this twice does not add a second one.
            return go.GetComponent<Button>() ?? go.AddComponent<Button>();
        }

        /// <summary>
        /// Each call adds one more listener, so wiring the same object twice invokes the action
        /// twice.
        /// </summary>
        public static void Wire(GameObject go, UnityAction action) { ButtonOn(go).onClick.AddListener(action); }

        /// <summary>
        /// Fills every null serialized field of a UnityEngine.Object type on each component (and on
        /// the components that filling creates) with a blank object named after the field.
        /// </summary>
        public static void Fill(IEnumerable<Component> components, Func<string, int> arrayLength)
        {
            // Seeded with the given components; Blank adds each component it creates, so their
            // fields are filled in later rounds.
            Queue<Component> todo = new Queue<Component>(components);
            while (todo.Count > 0)
            {
                Component c = todo.Dequeue();
                // Walks up base types only while they are in the global namespace and are not
                // MonoBehaviour, so fields of namespaced types such as Unity's own components are
                // never touched.
                for (Type t = c.GetType(); t != null && t.Namespace == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    // DeclaredOnly together with the walk up the base types visits each field
                    // once.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Unity's rule for serialized fields: public or marked SerializeField, and
                        // not marked HideInInspector.
                        if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector))) continue;
                        Type ft = f.FieldType;
                        if (typeof(UnityEngine.Object).IsAssignableFrom(ft))
                        {
                            // Only null fields are replaced, so hand-set values survive; the cast
                            // makes the test use Unity's equality operator.
                            if ((UnityEngine.Object)f.GetValue(c) == null) f.SetValue(c, Blank(ft, f.Name, c, todo));
                        }
                        else if (ft.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(ft.GetElementType()) && f.GetValue(c) == null)
                        {
                            // With GymScene's Length, an unlisted array gets 5 elements; the
                            // battle scene passes 0, so its arrays are empty.
                            Array array = Array.CreateInstance(ft.GetElementType(), arrayLength(f.Name));
                            // Non-asset elements go under a new holder object named after the
                            // field, for example "CustomerButtonList" holding CustomerButtonList0
                            // to CustomerButtonList9. Assets and empty arrays use the component
                            // itself as parent.
                            Component holder = array.Length > 0 && !IsAsset(ft.GetElementType()) ? Obj(f.Name, c).transform : c;
                            for (int i = 0; i < array.Length; i++) array.SetValue(Blank(ft.GetElementType(), f.Name + i, holder, todo), i);
                            f.SetValue(c, array);
                        }
                    }
                }
            }
        }

        private static bool IsAsset(Type type)
        {
            return typeof(Sprite).IsAssignableFrom(type) || typeof(Material).IsAssignableFrom(type) || typeof(AudioClip).IsAssignableFrom(type) || typeof(Texture).IsAssignableFrom(type);
        }

        private static UnityEngine.Object Blank(Type type, string name, Component parent, Queue<Component> todo)
        {
            if (IsAsset(type))
            {
                UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
                asset.name = name;
                return asset;
            }
            if (type == typeof(GameObject))
            {
                GameObject go = Obj(name, parent);
                // Names ending in ButtonGameObject get a Button, so Click and Wire can reach them;
                // names ending in TextGameObject get a Text.
                if (name.EndsWith("ButtonGameObject")) ButtonOn(go);
                if (name.EndsWith("TextGameObject")) go.AddComponent<Text>();
                return go;
            }
            // Transform fields get a new object's transform, which is not queued because it has no
            // fields to fill.
            if (type == typeof(Transform) || type == typeof(RectTransform)) return Obj(name, parent).transform;
            if (type == typeof(Button)) return MakeButton(name, parent);
            // Any other component type gets its own object and joins the queue.
            Component c = Obj(name, parent).AddComponent(type);
            todo.Enqueue(c);
            return c;
        }

        /// <summary>Registers a blank prefab: a root with the given components and child paths.</summary>
        public static GameObject Prefab(string path, params Type[] components)
        {
            // The root is named after the last path segment, so "Prefabs/Customer/Customer3"
            // becomes "Customer3", while registration uses the full path.
            GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            foreach (Type t in components) go.AddComponent(t);
            Resources.Register(path, go);
            return go;
        }

        public static Transform Child(Component parent, string path, bool active = true)
        {
            Transform current = parent.transform;
            foreach (string part in path.Split('/'))
                current = current.Find(part) ?? Obj(part, current).transform;
            // The active flag applies only to the last segment; intermediate objects keep their
            // state.
            current.gameObject.SetActive(active);
            return current;
        }

        /// <summary>Every live object named name (or a path of names, the last ones of its chain).</summary>
        public static IEnumerable<GameObject> FindAll(string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject go in Engine.GameObjects)
            {
                Transform t = go.transform;
                bool match = true;
                // Names are matched from the last part upward through the parents. "closeBtn"
                // matches any object with that name, and "checkInPop/closeBtn" also requires its
                // parent to be named checkInPop; ancestors above the matched chain do not matter.
                for (int i = parts.Length - 1; i >= 0 && match; i--)
                {
                    if (t == null || t.name != parts[i]) match = false;
                    else t = t.parent;
                }
                if (match) yield return go;
            }
        }
    }
}
