/*
 * Rhino command that moves selected plates and profiles by the vector between two picked points.
 * Selected breps are split by user string: those with PartID go to the part handler and those with
 * NSProfileID go to the profile handler. Each handler is called only when its list is non-empty.
 */
using System.Linq;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

using TalnoLor.Logic.Handlers;

namespace TalnoLor.View.Commands
{
	public class CmdMoveParts : Command
	{
		#region Singleton construction
		private static CmdMoveParts _instance;

		public CmdMoveParts()
		{
			_instance = this;
		}

		public static CmdMoveParts Instance => _instance;
		#endregion

		public override string EnglishName => "nsMoveParts";

		protected override Result RunCommand(RhinoDoc doc, RunMode mode)
		{
			GetObject go = new GetObject();
			go.SetCommandPrompt($"Select part(s) or profile(s) to move");
			go.AcceptNothing(false);
			go.GeometryFilter = ObjectType.Brep;
			GetResult res = go.GetMultiple(1, 0);
			// Cancelling the selection returns Failure rather than Cancel.
			if (res != GetResult.Object) return Result.Failure;

			ObjRef[] objRefs_Part = go.Objects();
			// An object that carries both user strings lands in both lists and is passed to both
			// handlers.
			ObjRef[] objRefs_Profile = objRefs_Part.Where(r => r.Object().Attributes.GetUserString("NSProfileID") != null).ToArray();

			objRefs_Part = objRefs_Part.Where(r => r.Object().Attributes.GetUserString("PartID") != null).ToArray();
			if (objRefs_Part.Count() == 0 && objRefs_Profile.Count() == 0)
			{
				csLogger.showMB("PLEASE SELECT DEFINED PART(S) OR PROFILE(S)!");
				return Result.Failure;
			}

			Result movRes;

			// GET MOVEMENT START POINT
			Point3d pt;
			movRes = RhinoGet.GetPoint("Select movement start point", false, out pt);
			// A cancelled pick returns its own result before anything moves.
			if (movRes != Result.Success) return movRes;
			Point3d movStart = new Point3d(pt);

			// GET MOVEMENT END POINT
			movRes = RhinoGet.GetPoint("Select movement end point", false, out pt);
			if (movRes != Result.Success) return movRes;
			Point3d movEnd = new Point3d(pt);

			if (objRefs_Part.Count() != 0) csPartHandler.moveParts(objRefs_Part, movStart, movEnd);
			if (objRefs_Profile.Count() != 0) csProfileHandler.MoveProfiles(objRefs_Profile, movStart, movEnd);

			doc.Views.Redraw();
			csLogger.log($"Done.");
			return Result.Success;
		}
	}
}
