using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives modal dialogs as a person would: a Windows Forms timer, started before the call,
/// waits for each step's form to be open, then acts on it.
/// </summary>
static class Dialogs
{
    public class Step
    {
        public string sForm;
        public Func<Form, bool> when;
        public Action<Form> act;
    }

    public static Step On(string sForm, Action<Form> act, Func<Form, bool> when = null)
    {
        return new Step { sForm = sForm, act = act, when = when ?? (f => true) };
    }

    public static void Run(Action call, params Step[] arrStep)
    {
        int iStep = 0;
        DateTime dtEnd = DateTime.Now.AddSeconds(60);
        Timer timer = new Timer { Interval = 100 };
        timer.Tick += delegate
        {
            Form[] arrForm = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray();
            if (DateTime.Now > dtEnd)
            {
                foreach (Form f in arrForm) f.Close();
                return;
            }
            if (iStep == arrStep.Length) return;
            Step step = arrStep[iStep];
            Form frm = arrForm.LastOrDefault(f => f.GetType().Name == step.sForm && step.when(f));
            if (frm == null) return;
            // Mono fires no tick while one runs, so the step acts after this tick, and a modal box
            // that it opens is driven by later ticks.
            iStep++;
            frm.BeginInvoke(step.act, frm);
        };
        timer.Start();
        try
        {
            call();
        }
        finally
        {
            timer.Dispose();
        }
        Assert.Equal(arrStep.Length, iStep);
    }

    public static T Get<T>(Form frm, string sName) where T : Control
    {
        return (T)frm.Controls.Find(sName, true)[0];
    }

    public static void Click(Form frm, string sName)
    {
        Get<Button>(frm, sName).PerformClick();
    }

    /// <summary>
    /// The text of an open MessageBox (Mono draws it from this field).
    /// </summary>
    public static string MessageText(Form frm)
    {
        return (string)frm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm);
    }
}
