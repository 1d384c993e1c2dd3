/*
 * On each left click, moves this object onto the surface under the cursor and tells an optional
 * target object about it.
 */
using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public GameObject setTargetOn;
        public float surfaceOffset = 1.5f;

        // Update is called once per frame
        private void Update()
        {
            if (!Input.GetMouseButtonDown(0))
            {
                return;
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            if (!Physics.Raycast(ray, out hitInfo))
            {
                return;
            }

            // Lifts the point off the surface along its normal: a floor hit at y 0 with an upward
            // normal and offset 1.5 gives y 1.5.
            transform.position = hitInfo.point + hitInfo.normal*surfaceOffset;

            if (setTargetOn != null)
            {
                // SendMessage calls SetTarget on that object's components, passing this transform.
                setTargetOn.SendMessage("SetTarget", transform);
            }
        }
    }
}
