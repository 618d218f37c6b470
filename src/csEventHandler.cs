/*
 * Guards Rhino objects tagged with PartID, StiffenerID or NSProfileID user strings against moves,
 * copies and deletion. Before a transform, onMove marks tagged objects with an isMoving user
 * string. The copy Rhino adds for the result still carries that mark, so onAdd strips its tags and
 * deletes it, while OnDelete sees the mark on the removed original and re-adds it. onAdd also
 * removes any added object whose ID duplicates one already in the document. Deleting a tagged
 * object asks the user through FormMsgBoxCheckbox: Yes removes its database records through
 * steelerEntities, any other answer re-adds the object.
 */
using System;
using System.Collections.Generic;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Input.Custom;
using Rhino.Input;
using Rhino.DocObjects.Tables;

using System.Windows.Forms;
using SuiteLicense;
using System.Linq;

using Rhino.Commands;
using TalnoLor.DataAccessLayer;


namespace TalnoLor
{
	class csEventHandler
	{
		public static void setDeleteListener(bool doListen)
		{
			if (doListen) setDeleteListener(false); // a job that turns it on twice still listens once
			if (doListen)
				RhinoDoc.DeleteRhinoObject += OnDelete;
			else
				RhinoDoc.DeleteRhinoObject -= OnDelete;

			if (doListen)
				RhinoDoc.AddRhinoObject += onAdd;
			else
				RhinoDoc.AddRhinoObject -= onAdd;

			if (doListen)
				RhinoDoc.BeforeTransformObjects += onMove;
			else
				RhinoDoc.BeforeTransformObjects -= onMove;
		}

		/// <summary>
		/// Marks every tagged object being transformed and hides isocurves on all of them; one
		/// warning is logged per transform, not per object.
		/// </summary>
		private static void onMove(object sender, RhinoTransformObjectsEventArgs e)
		{
			bool partMove = false;
			foreach (var item in e.Objects)
			{
				if (item.Attributes.GetUserString("PartID") != null
					|| item.Attributes.GetUserString("StiffenerID") != null
					|| item.Attributes.GetUserString("NSProfileID") != null)
				{
					partMove = true;
					item.Attributes.SetUserString("isMoving", "true");
				}

				// A wire density of -1 hides surface isocurves; every handler here sets it on the
				// objects it touches.
				item.Attributes.WireDensity = -1;
				item.CommitChanges();
			}

			if (partMove)
				csLogger.log("You can not move or copy defined object! Please use EditPart command") ;
		}

		private static void onAdd(object sender, RhinoObjectEventArgs e)
		{
			// Skips objects added while a document is being opened, so loading a file does not run
			// the duplicate checks.
			if ( RhinoDoc.ActiveDoc.IsInitializing)
				return;

			if (e.TheObject.Attributes.GetUserString("PartID") == null
					&& e.TheObject.Attributes.GetUserString("StiffenerID") == null
					&& e.TheObject.Attributes.GetUserString("NSProfileID") == null)
				return;

			// An added object still carrying isMoving is the result of a move or copy of a tagged
			// object.
			if (e.TheObject.Attributes.GetUserString("isMoving") != null)
			{
				e.TheObject.Attributes.DeleteUserString("isMoving");
				e.TheObject.Attributes.DeleteUserString("PartID");
				e.TheObject.Attributes.DeleteUserString("StiffenerID");
				e.TheObject.Geometry.SetUserString("StiffenerID", null);
				e.TheObject.Attributes.DeleteUserString("NSProfileID");
				RhinoDoc.ActiveDoc.Objects.Delete(e.TheObject);
			}

			//PartId
			var copiedPartId = e.TheObject.Attributes.GetUserString("PartID");
			var doc = RhinoDoc.ActiveDoc;
			// Matching is case-sensitive; more than one match means the new object repeats an ID
			// already in the document, so it loses the tag and is deleted.
			RhinoObject[] rhObjs =doc.Objects.FindByUserString("PartID", copiedPartId, true);
			if (rhObjs.Count() > 1)
			{
				foreach (var rhOj in rhObjs)
				{
					if (rhOj.Id != e.ObjectId)
					{
						e.TheObject.Attributes.DeleteUserString("PartID");
						doc.Objects.Delete(e.ObjectId, true);
					}
				}
				csLogger.log("You can not move or copy defined object! Please use EditPart command");
			}
			
			//stiffenerId
			copiedPartId = e.TheObject.Attributes.GetUserString("StiffenerID");
			doc = RhinoDoc.ActiveDoc;
			rhObjs = doc.Objects.FindByUserString("StiffenerID", copiedPartId, true);
			if (rhObjs.Count() > 1)
			{
				foreach (var rhOj in rhObjs)
				{
					if (rhOj.Id != e.ObjectId)
					{
						e.TheObject.Attributes.DeleteUserString("StiffenerID");
						doc.Objects.Delete(e.ObjectId, true);
					}
				}
				csLogger.log("You can not move or copy defined object! Please use EditPart command");
			}
		
			//profileId
			var profileId = e.TheObject.Attributes.GetUserString("NSProfileID");
			doc = RhinoDoc.ActiveDoc;
			rhObjs = doc.Objects.FindByUserString("NSProfileID", profileId, true);
			if (rhObjs.Count() > 1)
			{
				foreach (var rh in rhObjs)
				{
					if (rh.Id != e.ObjectId)
					{
						e.TheObject.Attributes.DeleteUserString("NSProfileID");
						doc.Objects.Delete(e.ObjectId, true);
					}
				}
				csLogger.log("You can not move or copy defined object! Please use EditPart command");
			}
			
			//wire dencity
			if (RhinoDoc.ActiveDoc.Objects.Find(e.ObjectId) != null)
			{
				RhinoDoc.ActiveDoc.Objects.Find(e.ObjectId).Attributes.WireDensity = -1;
				RhinoDoc.ActiveDoc.Objects.Find(e.ObjectId).CommitChanges();
			}

		}

		/// <summary>
		/// The tags are checked in the order PartID, StiffenerID, NSProfileID, and only the first
		/// one found decides which branch runs.
		/// </summary>
		internal static void OnDelete(object sender, RhinoObjectEventArgs e)
		{
			if (isAtAttachedLayer(e.TheObject))
				return;

			// A removed original of a move is re-added by controlMovingObject, and the delete
			// prompt is skipped.
			if (controlMovingObject(e.TheObject))
				return;


			#region Part or Stiffener user strings
			var partId =e.TheObject.Attributes.GetUserString("PartID"); ;
			var stifId =e.TheObject.Attributes.GetUserString("StiffenerID");
			// A stiffener ID can sit on the geometry instead of the attributes, and a Brep can
			// carry either ID on itself.
			if (stifId == null)
				stifId =e.TheObject.Geometry.GetUserString("StiffenerID");
			var profileId = e.TheObject.Attributes.GetUserString("NSProfileID");
			if (partId==null & stifId== null)
			{
				Brep brep = e.TheObject.Geometry as Brep;
				if (brep != null)
				{
					partId = brep.GetUserString("PartID");
					stifId = brep.GetUserString("StiffenerID");
				}
			}
			#endregion

			if (partId == null & stifId == null & profileId == null)//girilen surface yada curve part veya stifener ile iliskili degilse. Default silme 
				return;

			if (partId != null)
			{
				if (doAgainCounter <= 0)
				{
					FormMsgBoxCheckbox f = new FormMsgBoxCheckbox();
					f.TopMost = true;
					f.ShowDialog();
					// With the checkbox ticked, the answer is reused for the rest of the
					// selection: with 3 objects selected the counter becomes 4 and drops to 3, 2,
					// 1 on the three deletions, so no further dialog appears until it reaches 0 or
					// below.
					if (FormMsgBoxCheckbox.cbState) doAgainCounter = RhinoDoc.ActiveDoc.Objects.GetSelectedObjects(false, false).Count() + 1;//extra bir kere girsin artik
				}
				doAgainCounter -= 1;

				// clickedBtn is static and keeps the last dialog answer, so skipped prompts reuse
				// it.
				if ("Yes" == FormMsgBoxCheckbox.clickedBtn)
					removePartRecords(partId);
				else						
					getPartBack(e);
			}
			else if (stifId != null)
			{
				if (doAgainCounter <= 0)
				{
					FormMsgBoxCheckbox f = new FormMsgBoxCheckbox();
					f.TopMost = true;
					f.ShowDialog();
					if (FormMsgBoxCheckbox.cbState) doAgainCounter = RhinoDoc.ActiveDoc.Objects.GetSelectedObjects(false, false).Count() + 1;//extra bir kere girsin artik
				}
				doAgainCounter -= 1;

				if ("Yes" == FormMsgBoxCheckbox.clickedBtn)
				{
					// Returns the PartIDs of parts the stiffener had cut, so their cutouts can be
					// rebuilt.
					List<string> cutouttedParts = removeStiffenerRecords(stifId); //cutout tablosundan degerleri siler

					// The handler is detached while cutouts are reapplied, so the objects
					// ApplyStiffenerCutouts deletes do not re-enter OnDelete and open more
					// prompts.
					RhinoDoc.DeleteRhinoObject -= OnDelete;
					csStiffenerEditer.ApplyStiffenerCutouts(cutouttedParts); //silinen cutoutlardan parcayi restore eder
					RhinoDoc.DeleteRhinoObject += OnDelete;
				}
				else
					getPartBack(e);
			}
			else if (profileId != null)
			{
				if (doAgainCounter <= 0)
				{
					FormMsgBoxCheckbox f = new FormMsgBoxCheckbox();
					f.TopMost = true;
					f.ShowDialog();
					if (FormMsgBoxCheckbox.cbState) doAgainCounter = RhinoDoc.ActiveDoc.Objects.GetSelectedObjects(false, false).Count() + 1;//extra bir kere girsin artik
				}
				doAgainCounter -= 1;

				if ("Yes" == FormMsgBoxCheckbox.clickedBtn)
				{
					repoProfile.Delete(profileId);
				}
				else
					getPartBack(e);
			}
		}

		/// <summary>
		/// Counts how many more deletions may reuse the last dialog answer; at 0 or below, the next
		/// tagged deletion shows the dialog again.
		/// </summary>
		static int doAgainCounter=-1;//kac kere calisacaigini tutuyor . negatif olunca sorar

		/// <summary>
		/// Objects on reference layers, for example those coming from a worksession, are left to
		/// Rhino's default delete.
		/// </summary>
		private static bool isAtAttachedLayer(RhinoObject obj)
		{
			if (RhinoDoc.ActiveDoc.Layers[obj.Attributes.LayerIndex].IsReference)
				return true;
			else return false;
		}

		/// <summary>
		///user silerse kaydi silinmeyen partdan veya stiffener igeriden cikarilir.
		/// </summary>
		/// <param name="e"></param>
		private static void getPartBack(RhinoObjectEventArgs e)
		{
			// Adds the geometry back as a new object with the old name and duplicated attributes,
			// copies each user string again and hides isocurves; the database records are left as
			// they were.
			RhinoObject removedObj = e.TheObject;
			GeometryBase item = removedObj.Geometry;
			Guid newItem = RhinoDoc.ActiveDoc.Objects.Add(removedObj.Geometry);
			RhinoObject newPart = new ObjRef(newItem).Object();
			newPart.Name = removedObj.Name;
			newPart.Attributes = (removedObj.Attributes.Duplicate());
			foreach (var key in removedObj.Attributes.GetUserStrings().Keys)
			{
				newPart.Attributes.SetUserString(key.ToString(), removedObj.Attributes.GetUserString(key.ToString()));
			}
			newPart.Attributes.WireDensity = -1;
			newPart.CommitChanges();
		}

		/// <summary>
		/// Returns true only for a marked object, after adding a copy of it back so the move or
		/// copy is undone.
		/// </summary>
		private static bool controlMovingObject(RhinoObject theObject)
		{
			if (theObject.Attributes.GetUserString("isMoving") != null)
			{

				theObject.Attributes.DeleteUserString("isMoving");
				GeometryBase item = theObject.Geometry;
				Guid newItem = RhinoDoc.ActiveDoc.Objects.Add(theObject.Geometry);
				RhinoObject newPart = new ObjRef(newItem).Object();
				newPart.Name = theObject.Name;
				newPart.Attributes = (theObject.Attributes.Duplicate());
				foreach (var key in theObject.Attributes.GetUserStrings().Keys)
				{
					newPart.Attributes.SetUserString(key.ToString(), theObject.Attributes.GetUserString(key.ToString()));
				}

				newPart.Attributes.WireDensity = -1;
				newPart.CommitChanges();
				return true;
			}
			return false;
		}

		/// <summary>
		/// cuttable table iliklerini siler ve porting islemi icinde bulunanlari doner
		/// </summary>
		/// <param name="stiffenerId"></param>
		/// <returns> kesimi olanlar </returns>
		private static List<string> removeStiffenerRecords(string stiffenerId)
		{
			// stiffenerId must be an integer string, because int.Parse throws otherwise. Custom
			// cutouts, the stiffener row and its part relations are removed in one context, so a
			// single SaveChanges commits them together.
			List<string> cutouttedParts = new List<string>();
			{
				using (steelerEntities entity = new steelerEntities())
				{
					int intId = int.Parse(stiffenerId);

					entity.StiffenerCustomCutout.RemoveRange(
						from r in entity.StiffenerCustomCutout
						where r.StiffenerID == (intId)
						select r);

					foreach (SeparateStiffenerTable item in from r in entity.SeparateStiffenerTable
															where r.ID.Equals(intId)
															select r) { entity.SeparateStiffenerTable.Remove(item); }

					foreach (cutPartStifRelation item in from r in entity.cutPartStifRelation
														 where r.StiffenerID.Equals(intId)
														 select r)
					{
						// The related part's ID is collected before the relation row is removed.
						cutouttedParts.Add(item.PartList.PartID);
						entity.cutPartStifRelation.Remove(item);
					}


					entity.SaveChanges();
				}
			}
			return cutouttedParts;
		}

		/// <summary>
		/// kaydedilebilecek tum part tablolari temizleniyor
		/// </summary>
		/// <param name="partId"></param>
		private static void removePartRecords(string partId)
		{
			{
				// Every query is limited to the active project; dependent rows are removed before
				// the PartList row itself, and all changes are committed by the one SaveChanges at
				// the end.
				using (steelerEntities entity = new steelerEntities())
				{
					//detach edilen varsa
					foreach (StiffenerCustomCutout item in from r in entity.StiffenerCustomCutout
														   where r.SeparateStiffenerTable.PartID.Equals(partId)
													 & r.SeparateStiffenerTable.ProjectID == Properties.Settings.Default.activeProjectId
														   select r) { entity.StiffenerCustomCutout.Remove(item); }

					foreach (cutPartStifRelation item in from r in entity.cutPartStifRelation
														 where r.PartList.PartID.Equals(partId)
														 & r.PartList.ProjectID == Properties.Settings.Default.activeProjectId
														 select r) { entity.cutPartStifRelation.Remove(item); }

					foreach (cutPartStifRelation item in from r in entity.cutPartStifRelation
														 where r.SeparateStiffenerTable.PartID.Equals(partId)
														 & r.SeparateStiffenerTable.ProjectID == Properties.Settings.Default.activeProjectId
														 select r) { entity.cutPartStifRelation.Remove(item); }

					foreach (SeparateStiffenerTable item in from r in entity.SeparateStiffenerTable
															where r.PartID.Equals(partId) & r.ProjectID == Properties.Settings.Default.activeProjectId
															select r) { entity.SeparateStiffenerTable.Remove(item); }

					foreach (CurveTable item in from r in entity.CurveTable
												where r.PartID.Equals(partId)
												& r.ProjectID == Properties.Settings.Default.activeProjectId
												select r)
					{ entity.CurveTable.Remove(item); }

					foreach (CutoutTable item in from r in entity.CutoutTable
												 where r.PartID.Equals(partId)
												 & r.ProjectID == Properties.Settings.Default.activeProjectId
												 select r)
					{ entity.CutoutTable.Remove(item); }

					foreach (Marker item in from r in entity.Marker
											where r.containerPartID.Equals(partId)
											& r.ProjectID == Properties.Settings.Default.activeProjectId
											select r)
					{ entity.Marker.Remove(item); }

					foreach (SurfaceTable item in from r in entity.SurfaceTable
												  where r.PartID.Equals(partId)
												  & r.ProjectID == Properties.Settings.Default.activeProjectId
												  select r)
					{ entity.SurfaceTable.Remove(item); }

					foreach (PartList rec in from r in entity.PartList
											 where r.PartID.Equals(partId)
											 & r.ProjectID == Properties.Settings.Default.activeProjectId
											 select r)
					{
						// Parts marked as symmetric copies of this one are unlinked by clearing
						// isSymOf, not deleted.
						var isSymb = from r in entity.PartList
									 where r.isSymOf.Value.Equals(rec.ID)
									 & r.ProjectID == Properties.Settings.Default.activeProjectId
									 select r;
						foreach (PartList item in isSymb) { item.isSymOf = null; };

						entity.partExtension.RemoveRange(

						from r in entity.partExtension
						where r.partID == rec.ID
						select r);

						entity.PartList.Remove(rec);
					}

					//part by oldugu identifier curves
					foreach (CurveTable item in from r in entity.CurveTable
												where (r.PartID.EndsWith("-" + partId) || r.PartID.Contains("-" + partId + ":"))
												& r.ProjectID == Properties.Settings.Default.activeProjectId
												select r)
					{ entity.CurveTable.Remove(item); }

					entity.SaveChanges();

				}
			}
		}
	}
}
