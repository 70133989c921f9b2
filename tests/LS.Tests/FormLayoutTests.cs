using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Xunit;

public class FormLayoutTests
{
    /// <summary>
    /// Runs each form's designer code against its embedded resources. The instance is made
    /// without the form's own constructor (which needs an owner) and only the base Form
    /// constructor runs, so InitializeComponent is all that is tested.
    /// </summary>
    [Fact]
    public void EveryFormBuildsItsControlsFromItsResources()
    {
        Type[] forms =
        {
            typeof(SharedDrive.TfrmSharedDrive), typeof(ObsaVex.TfrmDoWipe),
            typeof(SELVONOR.GUIDlgPassword), typeof(SELVONOR.GUIDlgPasswordChange),
            typeof(SELVONOR.GUIErrorMsg), typeof(SELVONOR.GUIImportSave),
            typeof(SELVONOR.GUIAboutZenritor), typeof(SELVONOR.GUIDlgListview),
            typeof(SELVONOR.GUIYesNoAll),
        };
        var failures = new List<string>();
        foreach (Type type in forms)
        {
            object form = FormatterServices.GetUninitializedObject(type);
            typeof(Form).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            try
            {
                type.GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
            }
            catch (TargetInvocationException e)
            {
                failures.Add(type.Name + ": " + e.InnerException.GetType().Name + " " + e.InnerException.Message);
            }
        }
        Assert.Empty(failures);
    }
}
