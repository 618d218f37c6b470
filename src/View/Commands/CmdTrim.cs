/*
 * Rhino command that trims one plate part between two points picked on its outline. It looks the
 * part up by PartID and reports why a selection without a part fails. It then picks the start and
 * end points on the part's bending curve or brep edges and passes them to the part handler. The
 * start point is kept in a field so the point preview can draw a line from it.
 */
using System;
using System.Drawing;

using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

using TalnoLor.Logic.Handlers;
using TalnoLor.DataAccessLayer;

namespace TalnoLor.View.Commands
{
	public class CmdTrim : Command
	{
		/// <summary>
		/// Start point shared with GetPt_DynamicDraw, reset to Unset at the start of each run.
		/// </summary>
		private Point3d startPt_ = Point3d.Unset;

		#region Singleton construction
		private static CmdTrim _instance;

		public CmdTrim()
		{
			_instance = this;
		}

		public static CmdTrim Instance => _instance;
		#endregion

		public override string EnglishName => "nsTrim";

		protected override Result RunCommand(RhinoDoc doc, RunMode mode)
		{
			startPt_ = Point3d.Unset;

			// SELECT PART TO TRIM
			Result res = RhinoGet.GetOneObject("Select part", false, Rhino.DocObjects.ObjectType.Brep, out var objRef);
			if (res != Result.Success) return res;

			// GET TRIM PART
			var part = repoPart.getObject(objRef.Object().Attributes.GetUserString("PartID"));
			if (part == null)
			{
				// A profile or stiffener brep has no part record, so the message asks the user to
				// pick a plate instead.
				if (!string.IsNullOrWhiteSpace(objRef.Object().Attributes.GetUserString("NSProfileID")) || !string.IsNullOrWhiteSpace(objRef.Object().Attributes.GetUserString("StiffenerID")))
					csLogger.log($"Please select a plate object!");
				else
					csLogger.log($"SELECTED PART BELONGS TO ANOTHER PROJECT OR DELETED FROM THE DATABASE!");
				return Result.Failure;
			}

			// GET TRIM POINTS
			var (pt1, pt2) = getTrimPoints(part.originBCrv, part.originBrep);
			// Point3d.Unset is not valid, so an aborted pick of either point cancels before any
			// change.
			if (!pt1.IsValid || !pt2.IsValid) return Result.Cancel;
			csPartNameHandler.CleanCustomNameIfCommon(ref part);
			csPartHandler.trimPart(part, pt1, pt2, null);

			doc.Views.Redraw();
			return Result.Success;
		}

		private (Point3d, Point3d) getTrimPoints(Curve originBCrv, Brep originBrep)
		{
			Point3d pt1 = getPointOnCurve("Select start point", originBCrv, originBrep);
			if (!pt1.IsValid) return (pt1, Point3d.Unset);
			startPt_ = new Point3d(pt1);
			Point3d pt2 = getPointOnCurve("Select end point", originBCrv, originBrep);
			return (pt1, pt2);
		}

		private Point3d getPointOnCurve(string prompt, Curve originBCrv, Brep originBrep)
		{
			while (true)
			{
				GetPoint gp = new GetPoint();
				gp.DynamicDraw += GetPt_DynamicDraw;
				gp.SetCommandPrompt(prompt);
				gp.AcceptNothing(false);
				if (originBCrv == null)
				{
					// Without a bending curve, points are constrained to the brep edges joined at
					// 0.1 tolerance; when several curves result, only the first is used.
					var outline = Curve.JoinCurves(originBrep.DuplicateEdgeCurves(), 0.1);
					// Passing false keeps each picked point on the curve.
					gp.Constrain(outline[0], false);
				}
				else gp.Constrain(originBCrv, false);
				GetResult res = gp.Get();
				if (res != GetResult.Point) return Point3d.Unset;
				return gp.Point();
			}
		}

		private void GetPt_DynamicDraw(object sender, GetPointDrawEventArgs e)
		{
			// Runs on each cursor move while picking and shows a straight line from the stored
			// start point to the cursor.
			Curve dynamicCurve = new Line(startPt_, e.CurrentPoint).ToNurbsCurve();
			if (dynamicCurve == null) return;
			e.Display.DrawCurve(dynamicCurve, Color.DarkRed, 3);
		}
	}
}
