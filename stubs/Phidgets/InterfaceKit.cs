// Stand-in for Phidgets' Phidget21.NET library (namespaces Phidgets and Phidgets.Events), written for this project.
// It simulates one InterfaceKit board with 8 digital inputs and 8 digital outputs, always plugged in.
// Test hook: InterfaceKit.SimulateInput(index, value) sets an input as a wire would (raising InputChange on every
// open kit).
using System;
using System.Collections.Generic;
using System.Threading;
using Phidgets.Events;

namespace Phidgets
{
    public class PhidgetException : Exception
    {
        public PhidgetException(string description) : base(description) { Description = description; }
        public string Description { get; }
    }

    public class InterfaceKit
    {
        const int Lines = 8;
        static readonly object sync = new object();
        static readonly bool[] wireIn = new bool[Lines], latchOut = new bool[Lines];
        static readonly List<InterfaceKit> openKits = new List<InterfaceKit>();

        public event AttachEventHandler Attach;
        public event DetachEventHandler Detach;
        public event ErrorEventHandler Error;
        public event InputChangeEventHandler InputChange;

        public InterfaceKit() { inputs = new InputCollection(this); outputs = new OutputCollection(this); }

        public bool Attached { get; private set; }
        public InputCollection inputs { get; }
        public OutputCollection outputs { get; }

        /// <summary>
        /// In this stub the kit attaches at once, and Attach is raised inside open itself. The
        /// Phidget21 library instead attaches asynchronously, after open has returned.
        /// </summary>
        public void open()
        {
            lock (sync) { if (openKits.Contains(this)) return; openKits.Add(this); }
            Attached = true;
            Attach?.Invoke(this, new AttachEventArgs());
        }

        public void close()
        {
            lock (sync) openKits.Remove(this);
            Attached = false;
        }

        /// <summary>
        /// The library returns as soon as the device attaches. This stub sleeps for the whole
        /// timeout and then throws whenever the kit was not already attached, because nothing
        /// attaches it later.
        /// </summary>
        public void waitForAttachment(int milliseconds)
        {
            if (!Attached) Thread.Sleep(milliseconds);
            if (!Attached) throw new PhidgetException("Timed out waiting for attachment.");
        }

        static InterfaceKit[] OpenKits() { lock (sync) return openKits.ToArray(); }

        static void CheckIndex(int index)
        {
            if (index < 0 || index >= Lines) throw new PhidgetException("Index out of range.");
        }

        // Test hooks: the wire side of the simulated board.
        public static void SimulateInput(int index, bool value)
        {
            CheckIndex(index);
            lock (sync) { if (wireIn[index] == value) return; wireIn[index] = value; }
            foreach (InterfaceKit k in OpenKits())
                if (k.Attached) k.InputChange?.Invoke(k, new InputChangeEventArgs(index, value));
        }

        public class InputCollection
        {
            readonly InterfaceKit kit;
            internal InputCollection(InterfaceKit kit) { this.kit = kit; }
            public bool this[int index]
            {
                get { kit.CheckAttached(); CheckIndex(index); lock (sync) return wireIn[index]; }
            }
        }

        public class OutputCollection
        {
            readonly InterfaceKit kit;
            internal OutputCollection(InterfaceKit kit) { this.kit = kit; }
            public bool this[int index]
            {
                get { kit.CheckAttached(); CheckIndex(index); lock (sync) return latchOut[index]; }
                set { kit.CheckAttached(); CheckIndex(index); lock (sync) latchOut[index] = value; }
            }
        }

        void CheckAttached()
        {
            if (!Attached) throw new PhidgetException("Device not attached.");
        }
    }
}

namespace Phidgets.Events
{
    public class AttachEventArgs : EventArgs { }
    public class DetachEventArgs : EventArgs { }
    public class ErrorEventArgs : EventArgs { }

    public class InputChangeEventArgs : EventArgs
    {
        public InputChangeEventArgs(int index, bool value) { Index = index; Value = value; }
        public int Index { get; }
        public bool Value { get; }
    }

    public delegate void AttachEventHandler(object sender, AttachEventArgs e);
    public delegate void DetachEventHandler(object sender, DetachEventArgs e);
    public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);
    public delegate void InputChangeEventHandler(object sender, InputChangeEventArgs e);
}
