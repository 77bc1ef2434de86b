/*
 * Provides the base class for the client tests. Each test instance boots the client and copies
 * ServerData.xml to a temporary file. It then points ServerProvider.Server at a StandInServer on
 * that copy, so every test starts from the same seed. Forms made through Create are recorded, and
 * Dispose disposes them and deletes the copy. The helpers find controls by walking the control
 * tree, press buttons, run pending window messages, and answer message boxes from a timer. Tests
 * run one at a time because they share the static server, the settings file and the application's
 * open forms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Entity;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Entity.EntityDetail.EventArgs;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PELDEBEX.Client.Tests
{
    /// <summary>
    /// Starts the client as the program does, on a temporary copy of the seed data.
    /// </summary>
    public abstract class ClientTest : IDisposable
    {
        /// <summary>
        /// These are the ids of the users and categories in ServerData.xml, so they must match the
        /// seed file.
        /// </summary>
        protected static readonly Guid Alice = new Guid("00000000-0000-0000-0001-000000000001");
        protected static readonly Guid Bob = new Guid("00000000-0000-0000-0001-000000000002");
        protected static readonly Guid Carol = new Guid("00000000-0000-0000-0001-000000000003");
        protected static readonly Guid Dave = new Guid("00000000-0000-0000-0001-000000000004");
        protected static readonly Guid Root = new Guid("00000000-0000-0000-0003-000000000001");
        protected static readonly Guid Projects = new Guid("00000000-0000-0000-0003-000000000002");
        protected static readonly Guid Q1 = new Guid("00000000-0000-0000-0003-000000000003");
        protected static readonly Guid Private = new Guid("00000000-0000-0000-0003-000000000004");
        protected static readonly Guid Recipes = new Guid("00000000-0000-0000-0003-000000000005");

        /// <summary>
        /// Every form that Create makes is kept here so Dispose can dispose it, even after a failed
        /// assertion.
        /// </summary>
        private readonly List<Form> _forms = new List<Form>();

        /// <summary>
        /// GetTempFileName creates the file, which is why the constructor's copy must overwrite it.
        /// </summary>
        protected readonly string DataFile = Path.GetTempFileName();

        /// <summary>
        /// This runs once per test run, not per test, so settings left in EntityList.xml by an
        /// earlier run cannot leak in.
        /// </summary>
        static ClientTest()
        {
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EntityList.xml"));
        }

        protected ClientTest()
        {
            Startup.Bootstrapper.Initialize();
            // Each test gets a fresh copy and a fresh server object, so stores from an earlier
            // test are gone.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServerData.xml"), DataFile, true);
            ServerProvider.Server = new StandInServer(DataFile);
        }

        protected T Create<T>() where T : BaseForm, new()
        {
            // The form is created but not shown; Open shows it.
            var form = new T();
            _forms.Add(form);
            return form;
        }

        /// <summary>
        /// A shown dialog on which the action has been performed.
        /// </summary>
        protected T Open<T>(string action, EventArgs args) where T : BaseForm, new()
        {
            var form = Create<T>();
            // The action runs before Show, so the form is loaded before it first appears.
            form.PerformAction(action, null, args);
            form.Show();
            // Queued window messages are handled here, so the test inspects a form that has
            // finished loading and laying out.
            Application.DoEvents();
            return form;
        }

        protected FrmCategory NewUnder(EntityType parentType, Guid parentId)
        {
            return Open<FrmCategory>(Actions.New, new NewFormArgs(new ServerCluster.Object.Entity(parentType, parentId)));
        }

        protected FrmCategory Browse(Guid categoryId)
        {
            return Open<FrmCategory>(Actions.Browse, new LoadFormArgs(new EntityBase(EntityType.Category, categoryId)));
        }

        protected static void Click(Control form, string buttonName)
        {
            Named<Button>(form, buttonName).PerformClick();
            // Follow-up messages posted by the click are handled before the caller asserts.
            Application.DoEvents();
        }

        protected static IEnumerable<Control> All(Control root)
        {
            // Depth first: each control comes before its own children, and root itself is left
            // out.
            return root.Controls.Cast<Control>().SelectMany(control => new[] { control }.Concat(All(control)));
        }

        /// <summary>
        /// The one control of exactly this type.
        /// </summary>
        protected static T One<T>(Control root) where T : Control
        {
            // An exact type match leaves out derived types. Single throws when there is no such
            // control or more than one.
            return (T)All(root).Single(control => control.GetType() == typeof(T));
        }

        protected static T Named<T>(Control root, string name) where T : Control
        {
            // Any type may carry the name; the cast throws if the control is not a T.
            return (T)All(root).Single(control => control.Name == name);
        }

        /// <summary>
        /// Runs the action and answers each message box that it shows; returns their captions.
        /// </summary>
        protected static List<string> Answering(DialogResult answer, Action action)
        {
            var captions = new List<string>();
            // A Windows Forms timer ticks on the UI thread, and it keeps ticking inside a message
            // box's modal loop while action is blocked in it.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Only forms of a type named MessageBoxForm are answered; a native Windows
                    // message box is not a Form and never appears in OpenForms. ToList takes a
                    // snapshot, because closing a box changes OpenForms during the loop.
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(form => form.GetType().Name == "MessageBoxForm").ToList())
                    {
                        captions.Add(box.Text);
                        // Setting DialogResult on a modal form closes it, so action can go on.
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
                action();
            }
            // If no box appeared, the list is empty. Disposing the timer stops boxes shown later
            // from being answered.
            return captions;
        }

        public void Dispose()
        {
            // xUnit calls this after each test.
            _forms.ForEach(form => form.Dispose());
            File.Delete(DataFile);
        }
    }
}
