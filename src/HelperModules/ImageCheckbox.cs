/*
 * Shows one of two images from an embedded image list as a square checkbox: clicking the picture
 * flips the state, swaps the image and raises this control's Click.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SMSRTUConfig.HelperModules
{
    public class ImageCheckbox : System.Windows.Forms.UserControl
    {
		private bool _checked = false;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList cbImages;
		private System.Windows.Forms.PictureBox pbImage;

		public ImageCheckbox()
		{
			InitializeComponent();
			UpdateImage();
		}

		public bool Checked
		{
			get
			{
				return _checked;
			}
			set
			{
				_checked = value;
				UpdateImage();
			}
		}

		private void UpdateImage()
		{
			// Index 0 shows the unchecked state and index 1 the checked one, so the list needs at
			// least two images.
			this.pbImage.Image = cbImages.Images[_checked ? 1 : 0];
		}

		private void pbImage_Click(object sender, System.EventArgs e)
		{
			_checked = !_checked;
			UpdateImage();
			OnClick(e);
		}
		
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageCheckbox));
			this.pbImage = new System.Windows.Forms.PictureBox();
			this.cbImages = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
			this.SuspendLayout();
			// 
			// pbImage
			// 
			this.pbImage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pbImage.Location = new System.Drawing.Point(0, 0);
			this.pbImage.Name = "pbImage";
			this.pbImage.Size = new System.Drawing.Size(31, 31);
			this.pbImage.TabIndex = 0;
			this.pbImage.TabStop = false;
			this.pbImage.Click += new System.EventHandler(this.pbImage_Click);
			// 
			// cbImages
			// 
			this.cbImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cbImages.ImageStream")));
			this.cbImages.TransparentColor = System.Drawing.Color.Transparent;
			this.cbImages.Images.SetKeyName(0, "phoneicon2.png");
			this.cbImages.Images.SetKeyName(1, "smsc31.png");
			// 
			// ImageCheckbox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pbImage);
			this.Name = "ImageCheckbox";
			this.Size = new System.Drawing.Size(31, 31);
			((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
			this.ResumeLayout(false);
		}
    }
}
