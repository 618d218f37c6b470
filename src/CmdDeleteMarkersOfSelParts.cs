/*
 * Lets the user pick part breps while toggling which of six marker types to remove. After a yes/no
 * confirmation, it deletes the parts' unroll data and then their markers through the marker
 * repository. The six choices are stored as "Yes"/"No" strings in persisted application settings,
 * so they last between sessions. Those settings supply both the prompt's option labels and the
 * confirmation text built by getSelMarkerTypes. Selection must finish before the confirmation, and
 * unroll data is removed before the markers.
 */
using System;

using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

using TalnoLor.Logic.Handlers;
using TalnoLor.DataAccessLayer;
using System.Windows.Forms;
using Rhino.Geometry.Collections;

namespace TalnoLor
{
    public class CmdDeleteMarkersOfSelParts : Rhino.Commands.Command
    {
        static CmdDeleteMarkersOfSelParts _instance;
        public CmdDeleteMarkersOfSelParts()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdDeleteMarkersOfSelParts command.</summary>
        public static CmdDeleteMarkersOfSelParts Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsDeleteMarkersOfSelParts"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            Rhino.DocObjects.ObjRef[] res;

            //select parts
            while (true)
            {
                // A fresh GetObject is built on every pass, so each option label shows the current
                // Yes/No value after a toggle.
                GetObject go = new GetObject();
                go.SetCommandPrompt("Select part(s) and marker types to delete..");
                go.AcceptNothing(false);
                go.GeometryFilter = Rhino.DocObjects.ObjectType.Brep;
                go.AddOption("Part", Properties.Settings.Default.deleteMarkersPart);
                go.AddOption("Stiffener", Properties.Settings.Default.deleteMarkersStiffener);
                go.AddOption("Direction", Properties.Settings.Default.deleteMarkersDirection);
                go.AddOption("Position", Properties.Settings.Default.deleteMarkersPosition);
                go.AddOption("Extension", Properties.Settings.Default.deleteMarkersExtension);
                go.AddOption("Custom", Properties.Settings.Default.deleteMarkersCustom);
                // The minimum is one object, and a maximum of zero means no upper limit. Clicking
                // an option returns Option instead of Object, which restarts the loop.
                GetResult gr = go.GetMultiple(1, 0);
                if (gr == Rhino.Input.GetResult.Object)
                {
                    res = go.Objects();
                    break;
                }
                else if (gr == Rhino.Input.GetResult.Option)
                {
                    // Rhino numbers options from 1 in the order they were added, so case 1 is Part
                    // and case 6 is Custom. Each case flips the stored string and saves at once,
                    // and any value other than "Yes" flips to "Yes".
                    switch (go.OptionIndex())
                    {
                        case 1:
                            Properties.Settings.Default.deleteMarkersPart = Properties.Settings.Default.deleteMarkersPart == "Yes" ? "No" : "Yes";
                            Properties.Settings.Default.Save();
                            break;
                        case 2:
                            Properties.Settings.Default.deleteMarkersStiffener = Properties.Settings.Default.deleteMarkersStiffener == "Yes" ? "No" : "Yes";
                            Properties.Settings.Default.Save();
                            break;
                        case 3:
                            Properties.Settings.Default.deleteMarkersDirection = Properties.Settings.Default.deleteMarkersDirection == "Yes" ? "No" : "Yes";
                            Properties.Settings.Default.Save();
                            break;
                        case 4:
                            Properties.Settings.Default.deleteMarkersPosition = Properties.Settings.Default.deleteMarkersPosition == "Yes" ? "No" : "Yes";
                            Properties.Settings.Default.Save();
                            break;
                        case 5:
                            Properties.Settings.Default.deleteMarkersExtension = Properties.Settings.Default.deleteMarkersExtension == "Yes" ? "No" : "Yes";
                            Properties.Settings.Default.Save();
                            break;
                        case 6:
                            Properties.Settings.Default.deleteMarkersCustom = Properties.Settings.Default.deleteMarkersCustom == "Yes" ? "No" : "Yes";
                            Properties.Settings.Default.Save();
                            break;
                    }
                }
                else
                    return Result.Cancel;
            }


            // getSelMarkerTypes runs before the box appears. If no type is set to Yes, it shows a
            // message and throws, so the command ends without deleting anything. Any answer but
            // Yes returns Failure.
            var dr = MessageBox.Show(getSelMarkerTypes() + " marker type(s) of selected parts will be deleted. Are you sure?", "TalnoLor", MessageBoxButtons.YesNo);
            if (dr != DialogResult.Yes)
                return Result.Failure;

            //delete all unroll data created for scrap
            repoPart.DeleteUnrollData(res);
            
            //log
            csLogger.log("Deleting markers, please wait..");

            //delete marker types
            repoMarker.deleteSelectedMarkerTypesOfParts(res);
            

            return Result.Success;
        }

        /// <summary>
        /// Joins the names of the types set to "Yes", each followed by ", ", and trims the final
        /// separator. With Part and Position on, the string grows to "Part, Position, " and
        /// Substring drops the last two characters to give "Part, Position".
        /// </summary>
        string getSelMarkerTypes()
        {
            var str = "";
            if(Properties.Settings.Default.deleteMarkersPart == "Yes")
                str += "Part, ";
            if(Properties.Settings.Default.deleteMarkersStiffener == "Yes")
                str += "Stiffener, ";
            if(Properties.Settings.Default.deleteMarkersDirection == "Yes")
                str += "Direction, ";
            if(Properties.Settings.Default.deleteMarkersPosition == "Yes")
                str += "Position, ";
            if(Properties.Settings.Default.deleteMarkersExtension == "Yes")
                str += "Extension, ";
            if(Properties.Settings.Default.deleteMarkersCustom == "Yes")
                str += "Custom, ";
            if (str == "")
            {
                csLogger.showMB("Please select at least one marker type!");
                throw new Exception();
            }
            return str.Substring(0, str.Length - 2);
        }
    }
}
