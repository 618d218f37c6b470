/*
 * Turns one selected surface, or a closed planar curve, into a solid plate by offsetting it to a
 * thickness, and keeps only one of the two possible sides. A closed curve is first filled into a
 * planar Brep, which replaces it in the document. The thickness comes from the Brep's "Thickness"
 * user string or from a prompt. The Brep is then offset both ways, and the layer name decides
 * whether the copy farther from or nearer to a fixed reference point survives. The kept solid
 * takes the source object's attributes, and the source is deleted.
 */
using System;
using System.Globalization;
using System.Linq;
using TalnoLor;
using TalnoLor.Logic;
using TalnoLor.Logic.Extensions;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

namespace TalnoLor
{
    public class CmdOffsetSurface : Command
    {
        /// <summary>
        /// Set by each constructor call, so Instance returns the most recently created command
        /// object, and null before any is built.
        /// </summary>
        static CmdOffsetSurface _instance;
        public CmdOffsetSurface()
        {
            _instance = this;
        }
        ///<summary>The only instance of the CmdOffsetSurface command.</summary>
        public static CmdOffsetSurface Instance
        {
            get { return _instance; }
        }
        public override string EnglishName
        {
            get { return "nsOffsetSurface"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

            csRemap.checkActiveProject();
            double mastori = Properties.Settings.Default.mastori;
            // Reference point for choosing the offset side. X is the mastori setting read above,
            // and Y and Z are fixed. Each candidate's centroid distance to this point is compared
            // further down.
            Point3d centerPoint = new Point3d(mastori, 0.5, 5000);
            GetObject go = new GetObject();
            go.SetCommandPrompt("Midship is " + mastori.ToString() + " Select Object");
            go.AcceptNothing(false);
            go.GeometryFilter = Rhino.DocObjects.ObjectType.Curve | Rhino.DocObjects.ObjectType.Surface;

            // Exactly one object is accepted, so Objects()[0] below is the only pick.
            GetResult get_rc = go.GetMultiple(1, 1);

            if (go.CommandResult() != Result.Success)
            {
                return go.CommandResult();
            }
            else
            {
                doc.Objects.UnselectAll();
                doc.Views.Redraw();

                Rhino.DocObjects.ObjRef objref = go.Objects()[0];

                if (objref != null)
                {
                    Curve c = objref.Curve(); // sketch curve
                    Brep[] bb;
                    if (c != null && c.IsClosed)
                    {
                        // Fills the closed curve with a planar face at tolerance 0.1. Only the
                        // first resulting Brep is used, and an empty result logs a message and
                        // fails the command.
                        bb = Brep.CreatePlanarBreps(c, 0.1);
                        if (bb.Length > 0)
                        {
                            // The new planar Brep gets a copy of the curve's attributes and the
                            // curve is deleted, so the Brep stands in for it from here on.
                            Guid gu = doc.Objects.Add(bb[0]);
                            doc.Objects.FindId(gu).Attributes = objref.Object().Attributes.Duplicate();
                            doc.Objects.Delete(objref.ObjectId, true);
                        }
                        else
                        {
                            csLogger.log("Curve is not planar !");
                            return Result.Failure;
                        }
                    }

                    else if (objref.Brep() != null)
                    {
                        bb = new Brep[] { objref.Brep() };
                    }
                    else
                    {
                        csLogger.log("Curve is open !");
                        return Result.Failure;
                    }
                    
                    // offset surface
                    string thck = bb[0].GetUserString("Thickness");
                    double t = 10.0;
                    if(thck != null)
                    
                        t = thck.ParseThickness();
                    
                    else if(bb[0].ObjectType == Rhino.DocObjects.ObjectType.Surface || bb[0].ObjectType == Rhino.DocObjects.ObjectType.Brep)
                        Rhino.Input.RhinoGet.GetNumber("Enter thickness : ", true, ref t);
                    else
                    {
                        csLogger.log("This must be a polysurface, please select surface!");
                        return Result.Failure;
                    }
                    

                    
                    Brep[] out1, out2;
                    // Solid offsets at -t here and +t below, both at tolerance 0.1, give one
                    // candidate plate on each side of the source surface.
                    Brep[] offset = Brep.CreateOffsetBrep(bb[0], (-t), true, true, 0.1, out out1, out out2);

                    // bdist - brep
                    Brep[] out_1, out_2;
                    Brep[] bdist = Brep.CreateOffsetBrep(bb[0], (t), true, true, 0.1, out out_1, out out_2);

                    Brep offsetBrep = offset[0];
                    Brep bdistBrep = bdist[0];

                    // Both candidates store the thickness in invariant culture, so the decimal
                    // separator is '.'. A later run on the kept solid then finds a Thickness
                    // string and skips the prompt.
                    offsetBrep.SetUserString("Thickness", t.ToString(CultureInfo.InvariantCulture));
                    bdistBrep.SetUserString("Thickness", t.ToString(CultureInfo.InvariantCulture));
                    Point3d offsetCenter = Rhino.Geometry.AreaMassProperties.Compute(offsetBrep).Centroid;
                    Point3d btdistCenter = Rhino.Geometry.AreaMassProperties.Compute(bdistBrep).Centroid;

                    Guid offsetGuid = doc.Objects.Add(offsetBrep);
                    Guid bdistGuid = doc.Objects.Add(bdistBrep);
                    
                    int layindex = objref.Object().Attributes.LayerIndex;
                    string layname = doc.Layers[layindex].Name;
                    // On a Shell_Plate layer the candidate whose centroid is farther from
                    // centerPoint is kept; on any other layer the nearer one is kept. Example:
                    // distances of 120 for the -t solid and 80 for the +t solid keep -t on
                    // Shell_Plate and +t elsewhere. On a tie the else branches run, keeping +t for
                    // Shell_Plate and -t elsewhere.
                    if (layname.Contains("Shell_Plate"))
                    {
                        if (offsetCenter.DistanceTo(centerPoint) > btdistCenter.DistanceTo(centerPoint))
                        {
                            doc.Objects.Delete(bdistGuid, true);
                            doc.Objects.FindId(offsetGuid).Attributes = objref.Object().Attributes.Duplicate();
                        }
                        else
                        {
                            doc.Objects.Delete(offsetGuid, true);
                            doc.Objects.FindId(bdistGuid).Attributes = objref.Object().Attributes.Duplicate();
                        }
                    }
                    else
                    {
                        if (offsetCenter.DistanceTo(centerPoint) > btdistCenter.DistanceTo(centerPoint))
                        {
                            doc.Objects.Delete(offsetGuid, true);
                            doc.Objects.FindId(bdistGuid).Attributes = objref.Object().Attributes.Duplicate();
                        }
                        else
                        {
                            doc.Objects.Delete(bdistGuid, true);
                            doc.Objects.FindId(offsetGuid).Attributes = objref.Object().Attributes.Duplicate();
                        }
                    }
                    doc.Objects.Delete(objref.ObjectId, true);
                }

                doc.Views.Redraw();
                return Result.Success;
            }
        }
    }
}
