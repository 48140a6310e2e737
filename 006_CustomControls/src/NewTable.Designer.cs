namespace CustomControls
{
    partial class NewTable
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewTable));
            this.panel1 = new CustomControls.Base.Panel();
            this.ibtDelete = new CustomControls.ImageButton();
            this.ibtOK = new CustomControls.ImageButton();
            this.Panel = new CustomControls.TitlePanel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.ibtDelete);
            this.panel1.Controls.Add(this.ibtOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(223, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(57, 30);
            this.panel1.TabIndex = 3;
            // 
            // ibtDelete
            // 
            this.ibtDelete.BackColor = System.Drawing.Color.Transparent;
            this.ibtDelete.ColorKey = System.Drawing.Color.White;
            this.ibtDelete.DisabledImage = global::CustomControls.Properties.Resources.DeleteDisable;
            this.ibtDelete.HoverImage = global::CustomControls.Properties.Resources.Delete1;
            this.ibtDelete.Location = new System.Drawing.Point(31, 5);
            this.ibtDelete.Name = "ibtDelete";
            this.ibtDelete.NormalImage = global::CustomControls.Properties.Resources.Delete;
            this.ibtDelete.PushedImage = global::CustomControls.Properties.Resources.Delete2;
            this.ibtDelete.Size = new System.Drawing.Size(20, 20);
            this.ibtDelete.TabIndex = 2;
            this.ibtDelete.UserImage = true;
            this.ibtDelete.MouseLeave += new System.EventHandler(this.ibtMouseLeave);
            this.ibtDelete.Click += new System.EventHandler(this.ibtDelete_Click);
            this.ibtDelete.MouseEnter += new System.EventHandler(this.ibtMouseEnter);
            // 
            // ibtOK
            // 
            this.ibtOK.BackColor = System.Drawing.Color.Transparent;
            this.ibtOK.ColorKey = System.Drawing.Color.White;
            this.ibtOK.DisabledImage = global::CustomControls.Properties.Resources.button;
            this.ibtOK.HoverImage = global::CustomControls.Properties.Resources.Button1;
            this.ibtOK.Location = new System.Drawing.Point(5, 5);
            this.ibtOK.Name = "ibtOK";
            this.ibtOK.NormalImage = global::CustomControls.Properties.Resources.button;
            this.ibtOK.PushedImage = global::CustomControls.Properties.Resources.Button3;
            this.ibtOK.Size = new System.Drawing.Size(20, 20);
            this.ibtOK.TabIndex = 1;
            this.ibtOK.UserImage = true;
            this.ibtOK.MouseLeave += new System.EventHandler(this.ibtMouseLeave);
            this.ibtOK.Click += new System.EventHandler(this.ibtOK_Click);
            this.ibtOK.MouseEnter += new System.EventHandler(this.ibtMouseEnter);
            // 
            // Panel
            // 
            this.Panel.BackColor = System.Drawing.Color.White;
            this.Panel.Description = null;
            this.Panel.DescriptionColor = System.Drawing.Color.Black;
            this.Panel.DescriptionFont = new System.Drawing.Font("Arial", 8.5F);
            this.Panel.DescriptionVisible = false;
            this.Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Panel.Enabled = false;
            this.Panel.Font = new System.Drawing.Font("Arial", 8.5F, System.Drawing.FontStyle.Bold);
            this.Panel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(139)))), ((int)(((byte)(245)))));
            this.Panel.HoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(201)))), ((int)(((byte)(254)))));
            this.Panel.HoverColor = System.Drawing.Color.Gainsboro;
            this.Panel.Image = ((System.Drawing.Image)(resources.GetObject("Panel.Image")));
            this.Panel.ImageDock = CustomControls.ImageDock.Left;
            this.Panel.ImageHeight = 28;
            this.Panel.ImageVisible = true;
            this.Panel.ImageWidth = 28;
            this.Panel.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(139)))), ((int)(((byte)(245)))));
            this.Panel.LineVisible = false;
            this.Panel.Location = new System.Drawing.Point(0, 0);
            this.Panel.Name = "Panel";
            this.Panel.NormalColor = System.Drawing.Color.White;
            this.Panel.Size = new System.Drawing.Size(223, 30);
            this.Panel.TabIndex = 0;
            this.Panel.Title = "New Table";
            this.Panel.Resize += new System.EventHandler(this.Panel_Resize);
            // 
            // NewTable
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.Panel);
            this.Controls.Add(this.panel1);
            this.Name = "NewTable";
            this.Size = new System.Drawing.Size(280, 30);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private CustomControls.TitlePanel Panel;
        private CustomControls.ImageButton ibtOK;
        private CustomControls.ImageButton ibtDelete;
        private CustomControls.Base.Panel panel1;
    }
}
