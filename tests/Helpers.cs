/*
 * Shared test helpers that locate data files, show a control on a real form and find its child
 * controls. They also reach private members by reflection, answer modal dialogs from a timer and
 * read a DataGridView as text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANNOLOR.Chart.TSPlot.Tests
{
    internal static class Helpers
    {
        public static string Data(string name)
        {
            // Data files are expected in a data folder beside the test assembly.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        /// <summary>Shows the control on a form, so that its handles exist as in the program.</summary>
        public static Form Host(Control control)
        {
            var form = new Form { Size = new System.Drawing.Size(900, 600) };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            // Returning the form lets callers dispose it, and the hosted control with it, in a
            // using block.
            form.Show();
            return form;
        }

        /// <summary>The child controls of type T, depth first.</summary>
        public static List<T> FindAll<T>(Control parent) where T : Control
        {
            var found = new List<T>();
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                    found.Add((T)child);
                // Children of a matching control are searched too, so nested matches follow their
                // parent in the list.
                found.AddRange(FindAll<T>(child));
            }
            return found;
        }

        public static T Find<T>(Control parent) where T : Control
        {
            // Throws when no child of type T exists, since First is used.
            return FindAll<T>(parent).First();
        }

        /// <summary>Reads a private field of a control.</summary>
        public static T Field<T>(object owner, string name)
        {
            // Reads from the owner's runtime type; an unknown name makes GetField return null, and
            // the call then throws.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void Invoke(object owner, string method, params object[] args)
        {
            owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>Acts on the next dialog of type T once it is shown.</summary>
        public static void OnDialog<T>(Action<T> act) where T : Form
        {
            // A WinForms timer ticks on the UI thread and keeps ticking inside a modal dialog's
            // message loop while the caller is blocked. OnDialog must therefore be called before
            // the action that opens the dialog.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null)
                    return;
                // Stopping first makes the action run once, for the first visible dialog of type
                // T.
                timer.Stop();
                act(dialog);
            };
            timer.Start();
        }

        public static string[,] Cells(DataGridView grid)
        {
            var cells = new string[grid.RowCount, grid.ColumnCount];
            for (int r = 0; r < grid.RowCount; r++)
                for (int c = 0; c < grid.ColumnCount; c++)
                {
                    // The grid indexer takes the column before the row; FormattedValue gives the
                    // text as shown, and a null becomes an empty string.
                    var value = grid[c, r].FormattedValue;
                    cells[r, c] = value == null ? "" : value.ToString();
                }
            return cells;
        }
    }
}
