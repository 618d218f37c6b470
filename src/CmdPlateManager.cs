/*
 * Rhino command nsPlateManager opens the plate manager window modelessly. If a window named
 * FormPlateManager is already open, no second one is created.
 */
using TalnoLor.Logic.Handlers;
using Rhino;
using Rhino.Commands;
using System;

namespace TalnoLor
{
    [System.Runtime.InteropServices.Guid("25e175d3-4006-4ef0-bf5d-059ea758c6c9")]
    public class CmdPlateManager : Rhino.Commands.Command
    {
        static CmdPlateManager _instance;
        public CmdPlateManager()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdPlateManager command.</summary>
        public static CmdPlateManager Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsPlateManager"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

            // When the form is already open the command returns Success without creating a new
            // one.
            csFormHandler.CheckOpenForm("FormPlateManager", out bool isAlreadyOpen);
            if (isAlreadyOpen) return Result.Success;
            FormPlateManager frm = new FormPlateManager();
            frm.BringToFront();
            frm.Show();

            return Result.Success;
        }
    }
}
