/*
 * Rhino command that lets the user pick one or more Brep objects and hands each pick to
 * csMethods.extractSurface with the same fixed arguments.
 */
#pragma warning disable CS1591


using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using System.Windows.Forms;
using TalnoLor.DataAccessLayer;

namespace TalnoLor
{
	public class CmdExtractSurface : Command
	{
		/// <summary>
		/// Set by the constructor, so it holds the most recently constructed command object.
		/// </summary>
		static CmdExtractSurface _instance;
		public CmdExtractSurface()
		{
			_instance = this;
		}

		///<summary>The only instance of the CmdExtractSurface command.</summary>
		public static CmdExtractSurface Instance
		{
			get { return _instance; }
		}

		public override string EnglishName { get { return "nsExtractSurface"; } }

		protected override Result RunCommand(RhinoDoc doc, RunMode mode)
		{
			GetObject gb = new GetObject();
			gb.SetCommandPrompt("Select Part(s)");
			// Lets the user press Enter without picking; GetMultiple(1, 0) below asks for at least
			// one object with no upper limit.
			gb.AcceptNothing(true);
			gb.GeometryFilter = ObjectType.Brep;

			GetResult gr = gb.GetMultiple(1, 0);
			// Any outcome other than Success, such as Escape, ends the command with that result
			// before anything is changed.
			if (gb.CommandResult() != Result.Success)
				return gb.CommandResult();

			// Clears the selection highlight of the picked objects before the extraction runs.
			doc.Objects.UnselectAll();
			doc.Views.Redraw();

			ObjRef[] objrefs = gb.Objects();
			foreach (var objref in objrefs)
				csMethods.extractSurface(objref, "", true, "");

			return Result.Success;
		}
	}
}

#pragma warning restore CS1591
