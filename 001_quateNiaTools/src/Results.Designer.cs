namespace quateNia.Tools
{
    partial class Results
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Results));
            this.photo = new System.Windows.Forms.PictureBox();
            this.Delete = new System.Windows.Forms.Button();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.CloseBtn = new System.Windows.Forms.Button();
            this.records = new System.Windows.Forms.TextBox();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.progress = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.photo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // photo
            // 
            this.photo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.photo.InitialImage = ((System.Drawing.Image)(resources.GetObject("photo.InitialImage")));
            this.photo.Location = new System.Drawing.Point(781, 12);
            this.photo.Name = "photo";
            this.photo.Size = new System.Drawing.Size(200, 256);
            this.photo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.photo.TabIndex = 1;
            this.photo.TabStop = false;
            // 
            // Delete
            // 
            this.Delete.Enabled = false;
            this.Delete.Location = new System.Drawing.Point(781, 298);
            this.Delete.Name = "Delete";
            this.Delete.Size = new System.Drawing.Size(75, 23);
            this.Delete.TabIndex = 2;
            this.Delete.Text = "Delete";
            this.Delete.UseVisualStyleBackColor = true;
            this.Delete.Visible = false;
            this.Delete.Click += new System.EventHandler(this.Delete_Click);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Location = new System.Drawing.Point(12, 12);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(742, 452);
            this.dataGridView.TabIndex = 3;
            this.dataGridView.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dataGridView_UserDeletingRow);
            this.dataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellClick);
            this.dataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView_KeyDown);
            // 
            // CloseBtn
            // 
            this.CloseBtn.Location = new System.Drawing.Point(862, 385);
            this.CloseBtn.Name = "CloseBtn";
            this.CloseBtn.Size = new System.Drawing.Size(118, 23);
            this.CloseBtn.TabIndex = 4;
            this.CloseBtn.Text = "Close && Delete";
            this.CloseBtn.UseVisualStyleBackColor = true;
            this.CloseBtn.Click += new System.EventHandler(this.CloseBtn_Click);
            // 
            // records
            // 
            this.records.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.records.Location = new System.Drawing.Point(760, 469);
            this.records.Name = "records";
            this.records.ReadOnly = true;
            this.records.Size = new System.Drawing.Size(139, 13);
            this.records.TabIndex = 6;
            // 
            // CancelBtn
            // 
            this.CancelBtn.Location = new System.Drawing.Point(862, 430);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(117, 23);
            this.CancelBtn.TabIndex = 5;
            this.CancelBtn.Text = "Cancel";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // progress
            // 
            this.progress.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.progress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.progress.ForeColor = System.Drawing.Color.Black;
            this.progress.Location = new System.Drawing.Point(-1, 470);
            this.progress.Name = "progress";
            this.progress.ReadOnly = true;
            this.progress.Size = new System.Drawing.Size(994, 20);
            this.progress.TabIndex = 44;
            this.progress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // Results
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(992, 494);
            this.Controls.Add(this.progress);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.records);
            this.Controls.Add(this.CloseBtn);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.Delete);
            this.Controls.Add(this.photo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "Results";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Results";
            ((System.ComponentModel.ISupportInitialize)(this.photo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox photo;
        private System.Windows.Forms.Button Delete;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.Button CloseBtn;
        private System.Windows.Forms.TextBox records;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.TextBox progress;
    }
}
