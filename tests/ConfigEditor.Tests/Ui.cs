/*
 * Reflection and timer helpers shared by the editor tests. Call, Get and Set reach private methods
 * and fields. Answer polls the open forms every 50 ms from a Windows Forms timer, which fires only
 * while a message loop runs, such as a modal dialog's, so an answer must be registered before the
 * call that shows its form. Test parallelization is turned off because the answers scan
 * Application.OpenForms, which every test shares.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConfigEditor.Tests
{
    /// <summary>
    /// Drives the editor's forms: private members by reflection, modal dialogs by answering them
    /// from a timer while they are shown.
    /// </summary>
    static class Ui
    {
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static object Call(object target, string method, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            // A method is picked by name and argument count, with each non-null argument an
            // instance of its parameter type; a null argument matches any parameter, and Single
            // throws when no method or more than one fits.
            MethodInfo info = type.GetMethods(Members).Single(m => m.Name == method && m.GetParameters().Length == args.Length
                && m.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).All(ok => ok));
            try
            {
                // A Type target means a static method, which is invoked with a null instance.
                return info.Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrowing the inner exception lets Assert.Throws see the method's own exception
                // type.
                throw e.InnerException;
            }
        }

        public static T Get<T>(object target, string field)
        {
            // Fields are looked up on the runtime type only, so private fields declared in a base
            // class are not found and the lookup returns null.
            return (T)target.GetType().GetField(field, Members).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, Members).SetValue(target, value);
        }

        /// <summary>
        /// Calls answer with the next shown form that matches, once.
        /// </summary>
        public static void Answer(Func<Form, bool> match, Action<Form> answer)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (form != null)
                {
                    // Disposing the timer before answering stops it from firing again, so each
                    // registration answers one form.
                    timer.Dispose();
                    answer(form);
                }
            };
            timer.Start();
        }

        public static void Answer<T>(Action<T> answer) where T : Form
        {
            Answer(f => f is T, f => answer((T)f));
        }

        /// <summary>
        /// Answers the next message box with the result.
        /// </summary>
        public static void AnswerMessageBox(DialogResult result)
        {
            // Message boxes are matched by their form type name; setting DialogResult on a modal
            // form closes it with that result.
            Answer(f => f.GetType().Name == "MessageBoxForm", f => f.DialogResult = result);
        }
    }
}
