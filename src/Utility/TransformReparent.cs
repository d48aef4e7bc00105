/*
 * Swaps the hierarchy places of two serialized transforms, and can snapshot and reapply their
 * local position and rotation. Setting Transform.parent keeps world placement, so local values
 * change on Reparent, and Restore reapplies stored ones. Store must run before Restore, because
 * the snapshots start out null.
 */
using UnityEngine;

namespace ElleLia.Utility

{
    public class TransformReparent : MonoBehaviour
    {
        [SerializeField] Transform _child01;
        [SerializeField] Transform _child02;

        public Transform Child01 { get => _child01; }
        public Transform Child02 { get => _child02; }

        Transform _childParent;
        Data _data01;
        Data _data02;

        public void Reparent()
        {
            // When child01 sits directly under child02, child01 itself becomes child02's new
            // parent, flipping the pair; otherwise child02 takes child01's current parent.
            if (_child01.parent == _child02)
                _childParent = _child01;
            else
                _childParent = _child01.parent;

            if (_child02.parent == _child01)
            {
                // child02 is a direct child of child01: it is lifted into child01's place first,
                // so child01 can go under it without making a cycle.
                _child02.parent = _childParent;
                _child01.parent = _child02;
            }
            else
            {
                // Child01 moves first, so in the flip case it is no longer child02's descendant
                // when child02 goes under it.
                _child01.parent = _child02.parent;
                _child02.parent = _childParent;
            }

            // After the swap, Child01 names the transform that now occupies child01's former slot.
            Swap();
        }

        public void Store()
        {
            _data01 = new Data { LocalPosition = _child01.localPosition, LocalRotation = _child01.localRotation };
            _data02 = new Data { LocalPosition = _child02.localPosition, LocalRotation = _child02.localRotation };
        }

        public void Restore()
        {
            // Snapshots follow the fields, not the objects, so after Reparent each transform
            // receives the local pose its slot had when Store ran.
            Restore(_child01, _data01);
            Restore(_child02, _data02);
        }

        void Restore(Transform p_transform, Data p_data)
        {
            p_transform.localPosition = p_data.LocalPosition;
            p_transform.localRotation = p_data.LocalRotation;
        }

        void Swap()
        {
            Transform aux = _child01;
            _child01 = _child02;
            _child02 = aux;
        }

        class Data
        {
            public Vector3 LocalPosition;
            public Quaternion LocalRotation;
        }
    }
}
