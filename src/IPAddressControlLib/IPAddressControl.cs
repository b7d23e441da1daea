/*
 * Declares small enums for an IP address control: text actions, selection mode and traversal
 * direction.
 */
using System;
using System.Windows.Forms;

namespace IPAddressControlLib
{
    internal enum Action
    {
        None,
        Trim,
        Home,
        End
    }
    internal enum Selection
    {
        None,
        All
    }
    internal enum Direction
    {
        Forward,
        Reverse
    }
}
