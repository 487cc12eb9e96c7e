/*
 * Payload types carried in the EventArgs slot of ISubscriber.Notify. A receiver casts the argument
 * with as to the type its event uses: CameraController and DeadSplashController read
 * Vector3EventArg, and SimpleJoystick sends FloatEventArgs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.jalnevo.framework
{
    class StringEventArg : EventArgs
    {
        public string StringArg;
        public StringEventArg(string stringArg) { StringArg = stringArg; }
    }

    class StringEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor stores the list it is given, not a copy, so later changes to that list
        /// show through to every receiver.
        /// </summary>
        public List<string> StringArgs;
        public StringEventArgs(List<string> stringArgs) { StringArgs = stringArgs; }
    }

    class IntegerEventArgs : EventArgs
    {
        public int Integer;
        public IntegerEventArgs(int integer) { Integer = integer; }
    }

    class FloatEventArgs : EventArgs
    {
        /// <summary>
        /// SimpleJoystick fills this with two entries, x then y, each within -1 to 1. The
        /// constructor keeps the caller's array itself, not a copy.
        /// </summary>
        public float[] Float;
        public FloatEventArgs(float[] floatArray) { Float = floatArray; }
    }

    class Vector3EventArg : EventArgs
    {
        public Vector3 Vector3Arg;
        public Vector3EventArg(Vector3 vector3Arg) { Vector3Arg = vector3Arg; }
    }

    class QuaternionEventArg : EventArgs
    {
        public Quaternion quaternion;
        public QuaternionEventArg(Quaternion quaternion) { this.quaternion = quaternion; }
    }
}
