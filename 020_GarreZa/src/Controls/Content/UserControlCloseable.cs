/*
 * WPF user control exposing a public close handler field carrying a bool.
 */
using System;
using System.Windows.Controls;

namespace GarreZa.Controls.Content;

public class UserControlCloseable : UserControl
{
    public EventHandler<bool> OnClose;
}
