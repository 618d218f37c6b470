namespace TalnoLor
{
    partial class FormCreateProject
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox tbProjectname;
        private System.Windows.Forms.TextBox tbLength;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbBeam;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbDraught;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbMastori;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pbInfo;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rbFrNumIncNeg;
        private System.Windows.Forms.RadioButton rbFrNumIncPos;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton rbFrPositionIncNeg;
        private System.Windows.Forms.RadioButton rbFrPositionIncPos;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbFirstFRNum;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbFirstFRPosition;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox tbFRSeqStart;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tbFRSeqSpacing;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnAddFRSeq;
        private System.Windows.Forms.ListView lvFrame;
        private System.Windows.Forms.ListView lvSequence;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbFRSeqEnd;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox tbShipyard;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox tbFrameNumberStep;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Button btnCleanLast;
        private System.Windows.Forms.Button btnCleanSeqs;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCreateProject));
            this.tbProjectname = new System.Windows.Forms.TextBox();
            this.tbLength = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbBeam = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbDraught = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbMastori = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pbInfo = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbFrameNumberStep = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.lvFrame = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.lvSequence = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.tbFRSeqEnd = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.btnAddFRSeq = new System.Windows.Forms.Button();
            this.tbFRSeqSpacing = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbFRSeqStart = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbFirstFRPosition = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbFirstFRNum = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rbFrPositionIncNeg = new System.Windows.Forms.RadioButton();
            this.rbFrPositionIncPos = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbFrNumIncNeg = new System.Windows.Forms.RadioButton();
            this.rbFrNumIncPos = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.tbShipyard = new System.Windows.Forms.TextBox();
            this.btnCleanLast = new System.Windows.Forms.Button();
            this.btnCleanSeqs = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbProjectname
            // 
            this.tbProjectname.Location = new System.Drawing.Point(160, 109);
            this.tbProjectname.Name = "tbProjectname";
            this.tbProjectname.Size = new System.Drawing.Size(121, 20);
            this.tbProjectname.TabIndex = 0;
            // 
            // tbLength
            // 
            this.tbLength.Location = new System.Drawing.Point(160, 161);
            this.tbLength.Name = "tbLength";
            this.tbLength.Size = new System.Drawing.Size(121, 20);
            this.tbLength.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(59, 112);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Project Name : ";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(73, 164);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(66, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Length (m) : ";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(79, 190);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(60, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Beam (m) : ";
            // 
            // tbBeam
            // 
            this.tbBeam.Location = new System.Drawing.Point(160, 187);
            this.tbBeam.Name = "tbBeam";
            this.tbBeam.Size = new System.Drawing.Size(121, 20);
            this.tbBeam.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(68, 216);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Draught (m) : ";
            // 
            // tbDraught
            // 
            this.tbDraught.Location = new System.Drawing.Point(160, 213);
            this.tbDraught.Name = "tbDraught";
            this.tbDraught.Size = new System.Drawing.Size(121, 20);
            this.tbDraught.TabIndex = 4;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(62, 242);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(77, 13);
            this.label7.TabIndex = 13;
            this.label7.Text = "Midship (mm) : ";
            // 
            // tbMastori
            // 
            this.tbMastori.Location = new System.Drawing.Point(160, 239);
            this.tbMastori.Name = "tbMastori";
            this.tbMastori.Size = new System.Drawing.Size(121, 20);
            this.tbMastori.TabIndex = 5;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(173, 276);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(108, 23);
            this.button1.TabIndex = 6;
            this.button1.Text = "Create Project";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::TalnoLor.Properties.Resources.steeler_logo_04;
            this.pictureBox1.Location = new System.Drawing.Point(128, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(163, 74);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 17;
            this.pictureBox1.TabStop = false;
            // 
            // pbInfo
            // 
            this.pbInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbInfo.Image = global::TalnoLor.Properties.Resources.info_logo;
            this.pbInfo.Location = new System.Drawing.Point(12, 26);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new System.Drawing.Size(32, 32);
            this.pbInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 58;
            this.pbInfo.TabStop = false;
            this.pbInfo.Click += new System.EventHandler(this.pbInfo_Click);
            this.pbInfo.MouseHover += new System.EventHandler(this.pbInfo_MouseHover);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnCleanLast);
            this.groupBox1.Controls.Add(this.btnCleanSeqs);
            this.groupBox1.Controls.Add(this.tbFrameNumberStep);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.lvFrame);
            this.groupBox1.Controls.Add(this.lvSequence);
            this.groupBox1.Controls.Add(this.groupBox4);
            this.groupBox1.Controls.Add(this.tbFirstFRPosition);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.tbFirstFRNum);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(297, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(837, 324);
            this.groupBox1.TabIndex = 59;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Frame Management";
            // 
            // tbFrameNumberStep
            // 
            this.tbFrameNumberStep.Location = new System.Drawing.Point(171, 65);
            this.tbFrameNumberStep.Name = "tbFrameNumberStep";
            this.tbFrameNumberStep.Size = new System.Drawing.Size(144, 20);
            this.tbFrameNumberStep.TabIndex = 15;
            this.tbFrameNumberStep.Text = "1";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(8, 68);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(110, 13);
            this.label16.TabIndex = 14;
            this.label16.Text = "Frame Number Step : ";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(611, 19);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(41, 13);
            this.label13.TabIndex = 12;
            this.label13.Text = "Frames";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(331, 19);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(61, 13);
            this.label12.TabIndex = 11;
            this.label12.Text = "Sequences";
            // 
            // lvFrame
            // 
            this.lvFrame.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6});
            this.lvFrame.FullRowSelect = true;
            this.lvFrame.HideSelection = false;
            this.lvFrame.Location = new System.Drawing.Point(602, 35);
            this.lvFrame.Name = "lvFrame";
            this.lvFrame.Size = new System.Drawing.Size(229, 279);
            this.lvFrame.TabIndex = 10;
            this.lvFrame.UseCompatibleStateImageBehavior = false;
            this.lvFrame.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Number";
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Position";
            // 
            // lvSequence
            // 
            this.lvSequence.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader1});
            this.lvSequence.FullRowSelect = true;
            this.lvSequence.HideSelection = false;
            this.lvSequence.Location = new System.Drawing.Point(321, 35);
            this.lvSequence.Name = "lvSequence";
            this.lvSequence.Size = new System.Drawing.Size(275, 279);
            this.lvSequence.TabIndex = 9;
            this.lvSequence.UseCompatibleStateImageBehavior = false;
            this.lvSequence.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Start";
            this.columnHeader2.Width = 67;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "End";
            this.columnHeader3.Width = 66;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Spacing (mm)";
            this.columnHeader4.Width = 83;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Step";
            this.columnHeader1.Width = 50;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.tbFRSeqEnd);
            this.groupBox4.Controls.Add(this.label14);
            this.groupBox4.Controls.Add(this.btnAddFRSeq);
            this.groupBox4.Controls.Add(this.tbFRSeqSpacing);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Controls.Add(this.tbFRSeqStart);
            this.groupBox4.Controls.Add(this.label11);
            this.groupBox4.Location = new System.Drawing.Point(11, 182);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(304, 132);
            this.groupBox4.TabIndex = 8;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "New Frame Sequence";
            // 
            // tbFRSeqEnd
            // 
            this.tbFRSeqEnd.Location = new System.Drawing.Point(132, 49);
            this.tbFRSeqEnd.Name = "tbFRSeqEnd";
            this.tbFRSeqEnd.Size = new System.Drawing.Size(143, 20);
            this.tbFRSeqEnd.TabIndex = 15;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(18, 52);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(67, 13);
            this.label14.TabIndex = 14;
            this.label14.Text = "Frame End : ";
            // 
            // btnAddFRSeq
            // 
            this.btnAddFRSeq.Location = new System.Drawing.Point(211, 101);
            this.btnAddFRSeq.Name = "btnAddFRSeq";
            this.btnAddFRSeq.Size = new System.Drawing.Size(64, 23);
            this.btnAddFRSeq.TabIndex = 13;
            this.btnAddFRSeq.Text = "Add";
            this.btnAddFRSeq.UseVisualStyleBackColor = true;
            this.btnAddFRSeq.Click += new System.EventHandler(this.btnAddFRSeq_Click);
            // 
            // tbFRSeqSpacing
            // 
            this.tbFRSeqSpacing.Location = new System.Drawing.Point(132, 75);
            this.tbFRSeqSpacing.Name = "tbFRSeqSpacing";
            this.tbFRSeqSpacing.Size = new System.Drawing.Size(143, 20);
            this.tbFRSeqSpacing.TabIndex = 12;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(18, 78);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(80, 13);
            this.label8.TabIndex = 11;
            this.label8.Text = "Spacing (mm) : ";
            // 
            // tbFRSeqStart
            // 
            this.tbFRSeqStart.Enabled = false;
            this.tbFRSeqStart.Location = new System.Drawing.Point(132, 23);
            this.tbFRSeqStart.Name = "tbFRSeqStart";
            this.tbFRSeqStart.Size = new System.Drawing.Size(143, 20);
            this.tbFRSeqStart.TabIndex = 10;
            this.tbFRSeqStart.Text = "0";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(18, 26);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(70, 13);
            this.label11.TabIndex = 9;
            this.label11.Text = "Frame Start : ";
            // 
            // tbFirstFRPosition
            // 
            this.tbFirstFRPosition.Location = new System.Drawing.Point(172, 156);
            this.tbFirstFRPosition.Name = "tbFirstFRPosition";
            this.tbFirstFRPosition.Size = new System.Drawing.Size(143, 20);
            this.tbFirstFRPosition.TabIndex = 7;
            this.tbFirstFRPosition.Text = "0";
            this.tbFirstFRPosition.TextChanged += new System.EventHandler(this.tbFirstFRPosition_TextChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 159);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(132, 13);
            this.label10.TabIndex = 6;
            this.label10.Text = "First Frame Position (mm) : ";
            // 
            // tbFirstFRNum
            // 
            this.tbFirstFRNum.Location = new System.Drawing.Point(172, 130);
            this.tbFirstFRNum.Name = "tbFirstFRNum";
            this.tbFirstFRNum.Size = new System.Drawing.Size(143, 20);
            this.tbFirstFRNum.TabIndex = 5;
            this.tbFirstFRNum.Text = "0";
            this.tbFirstFRNum.TextChanged += new System.EventHandler(this.tbFirstFRNum_TextChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(8, 133);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(107, 13);
            this.label9.TabIndex = 4;
            this.label9.Text = "First Frame Number : ";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rbFrPositionIncNeg);
            this.groupBox3.Controls.Add(this.rbFrPositionIncPos);
            this.groupBox3.Location = new System.Drawing.Point(172, 84);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(144, 40);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            // 
            // rbFrPositionIncNeg
            // 
            this.rbFrPositionIncNeg.AutoSize = true;
            this.rbFrPositionIncNeg.Location = new System.Drawing.Point(75, 13);
            this.rbFrPositionIncNeg.Name = "rbFrPositionIncNeg";
            this.rbFrPositionIncNeg.Size = new System.Drawing.Size(68, 17);
            this.rbFrPositionIncNeg.TabIndex = 1;
            this.rbFrPositionIncNeg.Text = "Negative";
            this.rbFrPositionIncNeg.UseVisualStyleBackColor = true;
            // 
            // rbFrPositionIncPos
            // 
            this.rbFrPositionIncPos.AutoSize = true;
            this.rbFrPositionIncPos.Checked = true;
            this.rbFrPositionIncPos.Location = new System.Drawing.Point(7, 13);
            this.rbFrPositionIncPos.Name = "rbFrPositionIncPos";
            this.rbFrPositionIncPos.Size = new System.Drawing.Size(62, 17);
            this.rbFrPositionIncPos.TabIndex = 0;
            this.rbFrPositionIncPos.TabStop = true;
            this.rbFrPositionIncPos.Text = "Positive";
            this.rbFrPositionIncPos.UseVisualStyleBackColor = true;
            this.rbFrPositionIncPos.CheckedChanged += new System.EventHandler(this.rbFrPositionIncPos_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 101);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(158, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "Frame Position Incrementation : ";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbFrNumIncNeg);
            this.groupBox2.Controls.Add(this.rbFrNumIncPos);
            this.groupBox2.Location = new System.Drawing.Point(171, 19);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(144, 40);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // rbFrNumIncNeg
            // 
            this.rbFrNumIncNeg.AutoSize = true;
            this.rbFrNumIncNeg.Location = new System.Drawing.Point(75, 13);
            this.rbFrNumIncNeg.Name = "rbFrNumIncNeg";
            this.rbFrNumIncNeg.Size = new System.Drawing.Size(68, 17);
            this.rbFrNumIncNeg.TabIndex = 1;
            this.rbFrNumIncNeg.Text = "Negative";
            this.rbFrNumIncNeg.UseVisualStyleBackColor = true;
            // 
            // rbFrNumIncPos
            // 
            this.rbFrNumIncPos.AutoSize = true;
            this.rbFrNumIncPos.Checked = true;
            this.rbFrNumIncPos.Location = new System.Drawing.Point(7, 13);
            this.rbFrNumIncPos.Name = "rbFrNumIncPos";
            this.rbFrNumIncPos.Size = new System.Drawing.Size(62, 17);
            this.rbFrNumIncPos.TabIndex = 0;
            this.rbFrNumIncPos.TabStop = true;
            this.rbFrNumIncPos.Text = "Positive";
            this.rbFrNumIncPos.UseVisualStyleBackColor = true;
            this.rbFrNumIncPos.CheckedChanged += new System.EventHandler(this.rbFrNumIncPos_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(158, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Frame Number Incrementation : ";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(82, 138);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(57, 13);
            this.label15.TabIndex = 61;
            this.label15.Text = "Shipyard : ";
            // 
            // tbShipyard
            // 
            this.tbShipyard.Location = new System.Drawing.Point(160, 135);
            this.tbShipyard.Name = "tbShipyard";
            this.tbShipyard.Size = new System.Drawing.Size(121, 20);
            this.tbShipyard.TabIndex = 1;
            // 
            // btnCleanLast
            // 
            this.btnCleanLast.Location = new System.Drawing.Point(501, 9);
            this.btnCleanLast.Name = "btnCleanLast";
            this.btnCleanLast.Size = new System.Drawing.Size(72, 23);
            this.btnCleanLast.TabIndex = 63;
            this.btnCleanLast.Text = "Clean Last";
            this.btnCleanLast.UseVisualStyleBackColor = true;
            this.btnCleanLast.Click += new System.EventHandler(this.btnCleanLast_Click);
            // 
            // btnCleanSeqs
            // 
            this.btnCleanSeqs.Location = new System.Drawing.Point(423, 9);
            this.btnCleanSeqs.Name = "btnCleanSeqs";
            this.btnCleanSeqs.Size = new System.Drawing.Size(72, 23);
            this.btnCleanSeqs.TabIndex = 62;
            this.btnCleanSeqs.Text = "Clean All";
            this.btnCleanSeqs.UseVisualStyleBackColor = true;
            this.btnCleanSeqs.Click += new System.EventHandler(this.btnCleanSeqs_Click);
            // 
            // FormCreateProject
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1146, 348);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.tbShipyard);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pbInfo);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.tbMastori);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbDraught);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbBeam);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbLength);
            this.Controls.Add(this.tbProjectname);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCreateProject";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Create Project";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.CreateProjectForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
