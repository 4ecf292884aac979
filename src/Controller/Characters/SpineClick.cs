/*
 * Relays a mouse-down on this object's collider to a tap action, which the cat controller
 * subscribes to.
 */
using System;
using UnityEngine;

namespace Modules.App.Controller.Characters
{
    public class SpineClick : MonoBehaviour
    {
        public Action _actionSpineTap;

        public void OnMouseDown()
        {
            if(_actionSpineTap != null)
            {
                _actionSpineTap();
            }
        }
    }
}
