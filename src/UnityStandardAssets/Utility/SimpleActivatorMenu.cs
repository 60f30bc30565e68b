using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityStandardAssets.Utility
{
    public class SimpleActivatorMenu : MonoBehaviour
    {
        // An incredibly simple menu which, when given references
        // to gameobjects in the 'inspector', can switch between them
        // using the numeric keys.

        public GUIText camSwitchButton;
        public GameObject[] objects;


        private int m_CurrentActiveObject;


        /// <summary>
        /// This sets only the label; which objects are active stays as the scene has it. objects
        /// needs at least one entry, or indexing throws.
        /// </summary>
        private void OnEnable()
        {
            // active object starts as first object
            m_CurrentActiveObject = 0;
            camSwitchButton.text = objects[m_CurrentActiveObject].name;
        }


        public void NextCamera()
        {
            // Wraps to the first object: with three objects, index 2 goes to 0.
            int nextactiveobject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

            for (int i = 0; i < objects.Length; i++)
            {
                objects[i].SetActive(i == nextactiveobject);
            }

            m_CurrentActiveObject = nextactiveobject;
            camSwitchButton.text = objects[m_CurrentActiveObject].name;
        }
    }
}
