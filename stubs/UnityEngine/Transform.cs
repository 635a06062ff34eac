// Stand-in for the Unity engine: Transform and RectTransform. The world position and rotation are
// kept as set, so a value written is read back exactly; the local ones are kept relative to the
// parent, and a parent that moves or turns carries its children along. Scale is stored only.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Vector3 worldPosition;
        private Quaternion worldRotation = Quaternion.identity;
        private Vector3 relativePosition;
        private Quaternion relativeRotation = Quaternion.identity;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                bool wasActive = gameObject.activeInHierarchy;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                SetWorld(worldPosition, worldRotation);
                Engine.ActiveChanged(gameObject, wasActive);
            }
        }

        public Vector3 position
        {
            get { return worldPosition; }
            set { SetWorld(value, worldRotation); }
        }

        public Quaternion rotation
        {
            get { return worldRotation; }
            set { SetWorld(worldPosition, value); }
        }

        public Vector3 eulerAngles
        {
            get { return worldRotation.eulerAngles; }
            set { SetWorld(worldPosition, Quaternion.Euler(value)); }
        }

        public Vector3 localPosition
        {
            get { return relativePosition; }
            set
            {
                relativePosition = value;
                UpdateWorld();
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            // Enumerates a copy of the children, so reparenting inside a foreach does not disturb
            // the loop; Unity walks the live children by index instead.
            return children.ToArray().GetEnumerator();
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation)
        {
            position = worldPosition + worldRotation * translation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            SetWorld(point + turn * (worldPosition - point), turn * worldRotation);
        }

        private void SetWorld(Vector3 newPosition, Quaternion newRotation)
        {
            worldPosition = newPosition;
            worldRotation = newRotation;
            if (parentTransform == null)
            {
                relativePosition = newPosition;
                relativeRotation = newRotation;
            }
            else
            {
                Quaternion inverse = Quaternion.Inverse(parentTransform.worldRotation);
                relativePosition = inverse * (newPosition - parentTransform.worldPosition);
                relativeRotation = inverse * newRotation;
            }
            foreach (Transform child in children)
            {
                child.UpdateWorld();
            }
        }

        private void UpdateWorld()
        {
            if (parentTransform == null)
            {
                worldPosition = relativePosition;
                worldRotation = relativeRotation;
            }
            else
            {
                // The parent's localScale never enters the child's offset here, unlike Unity,
                // where a scaled parent also scales its children's world offsets.
                worldPosition = parentTransform.worldPosition + parentTransform.worldRotation * relativePosition;
                worldRotation = parentTransform.worldRotation * relativeRotation;
            }
            foreach (Transform child in children)
            {
                child.UpdateWorld();
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
