// The host's part of the editor: small helpers that put together in code the objects a scene or prefab holds.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    static class Build
    {
        /// <summary>
        /// The tag is set in the initializer right after construction. Without a parent the object
        /// stays at the scene root.
        /// </summary>
        public static GameObject Object(string name, Transform parent = null, string tag = "Untagged")
        {
            GameObject go = new GameObject(name) { tag = tag };
            if (parent != null) go.transform.SetParent(parent);
            return go;
        }

        /// <summary>
        /// Returns the new component, not the object; callers reach the object through its
        /// gameObject.
        /// </summary>
        public static T Make<T>(string name, Transform parent = null) where T : Component
        {
            return Object(name, parent).AddComponent<T>();
        }

        /// <summary>Blank placeholder sprites: "Name 1" to "Name count".</summary>
        public static List<Sprite> Sprites(string name, int count)
        {
            // Range(1, count) numbers from 1, so Sprites("Rank", 3) gives "Rank 1", "Rank 2",
            // "Rank 3"; a count of 0 gives an empty list.
            return Enumerable.Range(1, count).Select(i => new Sprite(name + " " + i)).ToList();
        }

        public static T Button<T>(string name, Transform parent) where T : Button
        {
            T button = Make<T>(name, parent);
            // The Image is assigned to button.image as well as added, so the button has a graphic,
            // and its sprite carries the button's name.
            button.image = button.gameObject.AddComponent<Image>();
            button.image.sprite = new Sprite(name);
            return button;
        }

        public static SpriteRenderer Sprite(GameObject go, string sprite)
        {
            SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
            renderer.sprite = new Sprite(sprite);
            return renderer;
        }

        public static T Collider<T>(GameObject go, bool trigger) where T : Collider
        {
            T collider = go.AddComponent<T>();
            // One flag picks trigger or solid contact; the caller chooses the collider type
            // through T.
            collider.isTrigger = trigger;
            return collider;
        }
    }
}
