/*
 * Creates one layer for each structure type in csData.StructureTypes, under the active block saved
 * in settings. Layers are created only after csBlockHandler.DoProjectBlockControl(true) succeeds;
 * otherwise the command returns Failure.
 */
using System;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using Rhino;
using Rhino.Commands;

namespace TalnoLor.View.Commands
{
    public class CmdImportStandards : Command
    {
        static CmdImportStandards _instance;
        public CmdImportStandards()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdImportStandards command.</summary>
        public static CmdImportStandards Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "nsImportStandards"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

            if (!csBlockHandler.DoProjectBlockControl(true))
            {
                return Result.Failure;
            }
            createLayers();
            csLogger.log("Layers created.");
            return Result.Success;
        }

        /// <summary>
        /// Internal and static, so it can run without the command. Each call passes Guid.Empty and
        /// false for every structure type key.
        /// </summary>
        internal static void createLayers()
        {
            foreach(var strType in csData.StructureTypes.Keys)
                csLayerHandler.setLayer(Settings.Default.activeBlock, strType, Guid.Empty, false);
        }
    }

}
