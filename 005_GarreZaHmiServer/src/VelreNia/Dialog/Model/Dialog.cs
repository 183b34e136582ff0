/*
 * Holds the title, component type, parameters and options that describe one dialog before it is
 * opened.
 */
using System;
using System.Collections.Generic;

namespace GarreZa.Hmi.Server.VelreNia.Dialog.Model
{
    public class Dialog : IDialog
    {
        public string Title { get; set; }
        public Type Type { get; set; }
        public Dictionary<string, object> Parameters { get; set; }
        public IDialogOptions Options { get; set; }
    }
}
