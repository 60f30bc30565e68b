using System;
using UnityEngine;
using System.Collections;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Every entry is scheduled in Awake, so each delay counts from then and not from the previous
    /// entry. The waits use scaled time.
    /// </summary>
    public class TimedObjectActivator : MonoBehaviour
    {
        public enum Action
        {
            Activate,
            Deactivate,
            Destroy,
            ReloadLevel,
            Call
        }

        [Serializable]
        public class Entry
        {
            public GameObject target;                   // the game object to target
            public Action action;                       // the action to perform on the target
            public float delay;                         // the delat after which to perform the action
        }


        [Serializable]
        public class Entries
        {
            public Entry[] entries;                     // the entries that define the object activations
        }


        public Entries entries = new Entries();         // the object containing the entries


        private void Awake()
        {
            // activate the listed objects
            foreach (var entry in entries.entries)
            {
                switch (entry.action)
                {
                    case Action.Activate:
                        StartCoroutine(Activate(entry));
                        break;
                    case Action.Deactivate:
                        StartCoroutine(Deactivate(entry));
                        break;
                    // Unity's delayed Destroy runs without a coroutine, so it still fires if this
                    // object is deactivated. The coroutine actions stop along with this object.
                    case Action.Destroy:
                        Destroy(entry.target, entry.delay);
                        break;
                    case Action.ReloadLevel:
                        StartCoroutine(ReloadLevel(entry));
                        break;
                }
            }
        }

        private IEnumerator Activate(Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            // and set the game object to be active
            entry.target.SetActive(true);
        }

        private IEnumerator Deactivate(Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            entry.target.SetActive(false);
        }

        private IEnumerator ReloadLevel(Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            // Reloads whichever scene is currently loaded, by its build index.
            Application.LoadLevel(Application.loadedLevel);
        }
    }
}
