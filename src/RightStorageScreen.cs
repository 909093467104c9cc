using UnityEngine;

// We don't use inheritance for our screens because we need to override
// the editor script to show custom properties in the inspector for the
// different screens. In Unity, a derived class won't show the custom
// inspector, I think because the base class looks for a custom inspector
// for that exact type and there's no generic base.

public class RightStorageScreen : MonoBehaviour
{
}
