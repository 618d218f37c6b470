// Stand-in for RhinoCommon (Rhino.PlugIns, Rhino.UI, RhinoWindows): the parts the plug-in class calls.
// Rhino's own cloud licence (GetLicense) always refuses here.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Rhino.PlugIns
{
    public enum PlugInLoadTime { Disabled, AtStartup, WhenNeeded, WhenNeededIgnoreDockingBars, WhenNeededOrOptionsDialog, WhenNeededOrTabbedDockBar }
    public enum LoadReturnCode { Success, ErrorShowDialog, ErrorNoDialog }
    public enum ValidateResult { Success, ErrorShowMessage, ErrorHideMessage }
    [Flags] public enum LicenseCapabilities { NoCapabilities = 0, CanBePurchased = 1, CanBeSpecified = 2, CanBeTrial = 4, EvaluationIsExpired = 8, SupportsRhinoAccounts = 16, SupportsStandalone = 32, SupportsZooPerUser = 64, SupportsZooPerCore = 128, SupportsLicenseDiscovery = 256 }

    public class LicenseData { }

    public class LicenseLease
    {
        public string ProductId { get; internal set; }
        public string GroupId { get; internal set; }
        public string GroupName { get; internal set; }
        public string UserId { get; internal set; }
        public string UserName { get; internal set; }
        public DateTime Expiration { get; internal set; }
    }

    public class LicenseLeaseChangedEventArgs : EventArgs
    {
        public LicenseLease Lease { get; internal set; }
    }

    public delegate ValidateResult ValidateProductKeyDelegate(string licenseKey, out LicenseData licenseData);
    public delegate void OnLeaseChangedDelegate(LicenseLeaseChangedEventArgs args, out Icon icon);

    public abstract class PlugIn
    {
        public virtual PlugInLoadTime LoadTime => PlugInLoadTime.WhenNeeded;
        protected virtual LoadReturnCode OnLoad(ref string errorMessage) => LoadReturnCode.Success;
        internal LoadReturnCode Load(ref string errorMessage) => OnLoad(ref errorMessage);

        /// <summary>Rhino's cloud licence: there is no licence service here, so it always refuses.</summary>
        protected bool GetLicense(LicenseCapabilities licenseCapabilities, string textMask, ValidateProductKeyDelegate validateProductKeyDelegate, OnLeaseChangedDelegate leaseChangedDelegate) => false;
    }
}

namespace Rhino.UI
{
    public static class DrawingUtilities
    {
        public static Icon LoadIconWithScaleDown(string iconName, int sizeDesired, Assembly assembly)
        {
            var stream = (assembly ?? Assembly.GetCallingAssembly()).GetManifestResourceStream(iconName);
            return stream == null ? null : new Icon(stream, sizeDesired, sizeDesired);
        }
    }
}

namespace RhinoWindows.Forms
{
    public static class Dpi
    {
        /// <summary>
        /// Returns the value unchanged, as at 100% scaling; RhinoWindows multiplies it by the
        /// screen's DPI scale.
        /// </summary>
        public static int ScaleInt(int value) => value;
    }
}
