/*
 * Rhino command that asks for stiffener breps and lets the user cycle diagram settings while
 * selecting. It then builds diagrams for the chosen stiffeners and writes them back to the
 * document. Each option click changes a stored setting, saves it and rebuilds the prompt, so the
 * shown values and the bending-only options follow the current settings. Selected objects without
 * a StiffenerID user string are dropped before the stiffener records are looked up.
 */
using System.Collections.Generic;
using System.Linq;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;

using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.DataAccessLayer;
using TalnoLor.Properties;

namespace TalnoLor.View.Commands
{
	[CommandStyle(Style.ScriptRunner)]
	public class CmdGetStiffenerDiagram : Command
	{
		#region Singleton construction
		/// <summary>
		/// Set by the constructor; Instance returns the most recently constructed command, or null
		/// before any.
		/// </summary>
		private static CmdGetStiffenerDiagram _instance;

		public CmdGetStiffenerDiagram()
		{
			_instance = this;
		}

		public static CmdGetStiffenerDiagram Instance => _instance;
		#endregion

		public override string EnglishName => "nsGetStiffenerDiagram";

		protected override Result RunCommand(RhinoDoc doc, RunMode mode)
		{
			GetObject go;
			ObjRef[] objRefs;
			List<csStiffener> stiffeners;

			// A fresh GetObject on each pass lets the options show settings changed on the
			// previous pass.
			while (true)
			{
				go = new GetObject();
				go.SetCommandPrompt("Select stiffener(s)");
				go.AcceptNothing(false);
				go.GeometryFilter = ObjectType.Brep;

				go.AddOption("DiagramType", Settings.Default.stiffenerDiagramType, false);
				go.AddOption("LayoutSize", Settings.Default.fbSchemeLayoutSize, false);
				// ShowControlLineView and AddCustomCutoutsToBendingViews are offered only while
				// the diagram type is Bending.
				if (Settings.Default.stiffenerDiagramType == "Bending")
				{
					go.AddOption("ShowControlLineView", Settings.Default.stiffenerDiagramShowControlLineView);
					go.AddOption("AddCustomCutoutsToBendingViews", Settings.Default.AddCustomCutoutsToBendingViews);
				}
				go.AddOption("ZoomType", Settings.Default.fbSchemeZoomType, false);

				// Asks for at least one object, with no upper limit.
				GetResult res = go.GetMultiple(1, 0);

				// An option pick changes a setting and loops, and an object pick ends the loop.
				// Any other result, such as Escape, cancels the command.
				if (res == GetResult.Option)
				{
					if (go.Option().EnglishName == "LayoutSize")
					{
						// Cycles A1, A2, A3, A4 and back to A1; any other stored value becomes A1.
						if (Settings.Default.fbSchemeLayoutSize == "A1") Settings.Default.fbSchemeLayoutSize = "A2";
						else if (Settings.Default.fbSchemeLayoutSize == "A2") Settings.Default.fbSchemeLayoutSize = "A3";
						else if (Settings.Default.fbSchemeLayoutSize == "A3") Settings.Default.fbSchemeLayoutSize = "A4";
						else Settings.Default.fbSchemeLayoutSize = "A1";
						Settings.Default.Save();
					}
					else if (go.Option().EnglishName == "ShowControlLineView")
					{
						if (Settings.Default.stiffenerDiagramShowControlLineView == "Yes") Settings.Default.stiffenerDiagramShowControlLineView = "No";
						else Settings.Default.stiffenerDiagramShowControlLineView = "Yes";
						Settings.Default.Save();
					}
					else if (go.Option().EnglishName == "ZoomType")
					{
						// Cycles Manual, Auto, FromList and back to Manual; any unknown value
						// becomes Manual.
						if (Settings.Default.fbSchemeZoomType == "Manual") Settings.Default.fbSchemeZoomType = "Auto";
						else if (Settings.Default.fbSchemeZoomType == "Auto") Settings.Default.fbSchemeZoomType = "FromList";
						else Settings.Default.fbSchemeZoomType = "Manual";
						Settings.Default.Save();
					}
					else if (go.Option().EnglishName == "DiagramType")
					{
						// Switching to AirVents drops the two bending options on the next pass;
						// any value other than Bending becomes Bending.
						if (Settings.Default.stiffenerDiagramType == "Bending") Settings.Default.stiffenerDiagramType = "AirVents";
						else Settings.Default.stiffenerDiagramType = "Bending";
						Settings.Default.Save();
					}
					else if (go.Option().EnglishName == "AddCustomCutoutsToBendingViews")
					{
						if (Settings.Default.AddCustomCutoutsToBendingViews == "Yes") Settings.Default.AddCustomCutoutsToBendingViews = "No";
						else Settings.Default.AddCustomCutoutsToBendingViews = "Yes";
						Settings.Default.Save();
					}
				}
				else if (res == GetResult.Object)
				{
					objRefs = go.Objects();
					break;
				}
				else return Result.Cancel;
			}

			// STIFFENERS FROM OBJECTS
			stiffeners = objRefs
					.Select(r => r.Object())
					.Where(r => r.Attributes.GetUserString("StiffenerID") != null)
					.Select(r => repoStiffener.getFromIds(new List<string>() { r.Attributes.GetUserString("StiffenerID") }).First())
					.ToList();
			// Each kept object gives the first record returned for its StiffenerID, so the list is
			// empty only when no selected object carries that user string.
			if (stiffeners.Count == 0)
			{
				csLogger.showMB("Please select defined stiffener(s)!");
				return Result.Failure;
			}

			// CREATE DIAGRAMS
			csStiffenerDiagramHandler.createDiagrams(stiffeners);

			// SAVE TO DOC
			repoStiffener.UpdateDocument(stiffeners, "Stiffener Diagram");

			doc.Views.Redraw();
			return Result.Success;
		}
	}
}
