namespace Vallalia.Rechnungswesen.Kassenbuch
{
    partial class ZaehlprotokollUserControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.summeEuroLabel = new System.Windows.Forms.Label();
            this.summeTextBox = new System.Windows.Forms.TextBox();
            this.summeLabel = new System.Windows.Forms.Label();
            this.label50 = new System.Windows.Forms.Label();
            this.zpsTextBox15 = new System.Windows.Forms.TextBox();
            this.label49 = new System.Windows.Forms.Label();
            this.zpsTextBox14 = new System.Windows.Forms.TextBox();
            this.label48 = new System.Windows.Forms.Label();
            this.zpsTextBox13 = new System.Windows.Forms.TextBox();
            this.label47 = new System.Windows.Forms.Label();
            this.zpsTextBox12 = new System.Windows.Forms.TextBox();
            this.label46 = new System.Windows.Forms.Label();
            this.zpsTextBox11 = new System.Windows.Forms.TextBox();
            this.label45 = new System.Windows.Forms.Label();
            this.zpsTextBox10 = new System.Windows.Forms.TextBox();
            this.label44 = new System.Windows.Forms.Label();
            this.zpsTextBox9 = new System.Windows.Forms.TextBox();
            this.label43 = new System.Windows.Forms.Label();
            this.zpsTextBox8 = new System.Windows.Forms.TextBox();
            this.label42 = new System.Windows.Forms.Label();
            this.zpsTextBox7 = new System.Windows.Forms.TextBox();
            this.label41 = new System.Windows.Forms.Label();
            this.zpsTextBox6 = new System.Windows.Forms.TextBox();
            this.label40 = new System.Windows.Forms.Label();
            this.zpsTextBox5 = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.zpsTextBox4 = new System.Windows.Forms.TextBox();
            this.label38 = new System.Windows.Forms.Label();
            this.zpsTextBox3 = new System.Windows.Forms.TextBox();
            this.label37 = new System.Windows.Forms.Label();
            this.zpsTextBox2 = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.zpsTextBox1 = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.zpTextBox15 = new System.Windows.Forms.TextBox();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.label35 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.zpTextBox14 = new System.Windows.Forms.TextBox();
            this.label33 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.zpTextBox13 = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.zpTextBox12 = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.zpTextBox11 = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.zpTextBox10 = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.zpTextBox9 = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.zpTextBox8 = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.zpTextBox7 = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.zpTextBox6 = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.zpTextBox5 = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.zpTextBox4 = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.zpTextBox3 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.zpTextBox2 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.zpTextBox1 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.divider1 = new Vallalia.Common.Controls.Divider();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            this.SuspendLayout();
            // 
            // summeEuroLabel
            // 
            this.summeEuroLabel.AutoSize = true;
            this.summeEuroLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.summeEuroLabel.Location = new System.Drawing.Point(262, 400);
            this.summeEuroLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.summeEuroLabel.Name = "summeEuroLabel";
            this.summeEuroLabel.Size = new System.Drawing.Size(14, 13);
            this.summeEuroLabel.TabIndex = 78;
            this.summeEuroLabel.Text = "€";
            // 
            // summeTextBox
            // 
            this.summeTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.summeTextBox.Location = new System.Drawing.Point(208, 397);
            this.summeTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.summeTextBox.Name = "summeTextBox";
            this.summeTextBox.ReadOnly = true;
            this.summeTextBox.Size = new System.Drawing.Size(54, 20);
            this.summeTextBox.TabIndex = 77;
            this.summeTextBox.TabStop = false;
            this.summeTextBox.Text = "0,00";
            this.summeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // summeLabel
            // 
            this.summeLabel.AutoSize = true;
            this.summeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.summeLabel.Location = new System.Drawing.Point(155, 400);
            this.summeLabel.Name = "summeLabel";
            this.summeLabel.Size = new System.Drawing.Size(47, 13);
            this.summeLabel.TabIndex = 76;
            this.summeLabel.Text = "Summe";
            // 
            // label50
            // 
            this.label50.AutoSize = true;
            this.label50.Location = new System.Drawing.Point(262, 367);
            this.label50.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(13, 13);
            this.label50.TabIndex = 74;
            this.label50.Text = "€";
            // 
            // zpsTextBox15
            // 
            this.zpsTextBox15.Location = new System.Drawing.Point(208, 364);
            this.zpsTextBox15.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.zpsTextBox15.Name = "zpsTextBox15";
            this.zpsTextBox15.ReadOnly = true;
            this.zpsTextBox15.Size = new System.Drawing.Size(54, 20);
            this.zpsTextBox15.TabIndex = 73;
            this.zpsTextBox15.TabStop = false;
            this.zpsTextBox15.Text = "0,00";
            this.zpsTextBox15.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label49
            // 
            this.label49.AutoSize = true;
            this.label49.Location = new System.Drawing.Point(262, 341);
            this.label49.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(13, 13);
            this.label49.TabIndex = 69;
            this.label49.Text = "€";
            // 
            // zpsTextBox14
            // 
            this.zpsTextBox14.Location = new System.Drawing.Point(208, 338);
            this.zpsTextBox14.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.zpsTextBox14.Name = "zpsTextBox14";
            this.zpsTextBox14.ReadOnly = true;
            this.zpsTextBox14.Size = new System.Drawing.Size(54, 20);
            this.zpsTextBox14.TabIndex = 68;
            this.zpsTextBox14.TabStop = false;
            this.zpsTextBox14.Text = "0,00";
            this.zpsTextBox14.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label48
            // 
            this.label48.AutoSize = true;
            this.label48.Location = new System.Drawing.Point(262, 315);
            this.label48.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(13, 13);
            this.label48.TabIndex = 64;
            this.label48.Text = "€";
            // 
            // zpsTextBox13
            // 
            this.zpsTextBox13.Location = new System.Drawing.Point(208, 312);
            this.zpsTextBox13.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.zpsTextBox13.Name = "zpsTextBox13";
            this.zpsTextBox13.ReadOnly = true;
            this.zpsTextBox13.Size = new System.Drawing.Size(54, 20);
            this.zpsTextBox13.TabIndex = 63;
            this.zpsTextBox13.TabStop = false;
            this.zpsTextBox13.Text = "0,00";
            this.zpsTextBox13.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label47
            // 
            this.label47.AutoSize = true;
            this.label47.Location = new System.Drawing.Point(262, 289);
            this.label47.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(13, 13);
            this.label47.TabIndex = 59;
            this.label47.Text = "€";
            // 
            // zpsTextBox12
            // 
            this.zpsTextBox12.Location = new System.Drawing.Point(208, 286);
            this.zpsTextBox12.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.zpsTextBox12.Name = "zpsTextBox12";
            this.zpsTextBox12.ReadOnly = true;
            this.zpsTextBox12.Size = new System.Drawing.Size(54, 20);
            this.zpsTextBox12.TabIndex = 58;
            this.zpsTextBox12.TabStop = false;
            this.zpsTextBox12.Text = "0,00";
            this.zpsTextBox12.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label46
            // 
            this.label46.AutoSize = true;
            this.label46.Location = new System.Drawing.Point(262, 263);
            this.label46.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(13, 13);
            this.label46.TabIndex = 54;
            this.label46.Text = "€";
            // 
            // zpsTextBox11
            // 
            this.zpsTextBox11.Location = new System.Drawing.Point(208, 260);
            this.zpsTextBox11.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.zpsTextBox11.Name = "zpsTextBox11";
            this.zpsTextBox11.ReadOnly = true;
            this.zpsTextBox11.Size = new System.Drawing.Size(54, 20);
            this.zpsTextBox11.TabIndex = 53;
            this.zpsTextBox11.TabStop = false;
            this.zpsTextBox11.Text = "0,00";
            this.zpsTextBox11.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label45
            // 
            this.label45.AutoSize = true;
            this.label45.Location = new System.Drawing.Point(262, 237);
            this.label45.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(13, 13);
            this.label45.TabIndex = 49;
            this.label45.Text = "€";
            // 
            // zpsTextBox10
            // 
            this.zpsTextBox10.Location = new System.Drawing.Point(208, 234);
            this.zpsTextBox10.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.zpsTextBox10.Name = "zpsTextBox10";
            this.zpsTextBox10.ReadOnly = true;
            this.zpsTextBox10.Size = new System.Drawing.Size(54, 20);
            this.zpsTextBox10.TabIndex = 48;
            this.zpsTextBox10.TabStop = false;
            this.zpsTextBox10.Text = "0,00";
            this.zpsTextBox10.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.Location = new System.Drawing.Point(262, 211);
            this.label44.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(13, 13);
            this.label44.TabIndex = 44;
            this.label44.Text = "€";
            // 
            // zpsTextBox9
            // 
            this.zpsTextBox9.Location = new System.Drawing.Point(208, 208);
            this.zpsTextBox9.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.zpsTextBox9.Name = "zpsTextBox9";
            this.zpsTextBox9.ReadOnly = true;
            this.zpsTextBox9.Size = new System.Drawing.Size(54, 20);
            this.zpsTextBox9.TabIndex = 43;
            this.zpsTextBox9.TabStop = false;
            this.zpsTextBox9.Text = "0,00";
            this.zpsTextBox9.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label43
            // 
            this.label43.AutoSize = true;
            this.label43.Location = new System.Drawing.Point(262, 185);
            this.label43.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(13, 13);
            this.label43.TabIndex = 39;
            this.label43.Text = "€";
            // 
            // zpsTextBox8
            // 
            this.zpsTextBox8.Location = new System.Drawing.Point(208, 182);
            this.zpsTextBox8.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.zpsTextBox8.Name = "zpsTextBox8";
            this.zpsTextBox8.ReadOnly = true;
            this.zpsTextBox8.Size = new System.Drawing.Size(54, 20);
            this.zpsTextBox8.TabIndex = 38;
            this.zpsTextBox8.TabStop = false;
            this.zpsTextBox8.Text = "0,00";
            this.zpsTextBox8.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.Location = new System.Drawing.Point(262, 159);
            this.label42.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(13, 13);
            this.label42.TabIndex = 34;
            this.label42.Text = "€";
            // 
            // zpsTextBox7
            // 
            this.zpsTextBox7.Location = new System.Drawing.Point(208, 156);
            this.zpsTextBox7.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.zpsTextBox7.Name = "zpsTextBox7";
            this.zpsTextBox7.ReadOnly = true;
            this.zpsTextBox7.Size = new System.Drawing.Size(54, 20);
            this.zpsTextBox7.TabIndex = 33;
            this.zpsTextBox7.TabStop = false;
            this.zpsTextBox7.Text = "0,00";
            this.zpsTextBox7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(262, 133);
            this.label41.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(13, 13);
            this.label41.TabIndex = 29;
            this.label41.Text = "€";
            // 
            // zpsTextBox6
            // 
            this.zpsTextBox6.Location = new System.Drawing.Point(208, 130);
            this.zpsTextBox6.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.zpsTextBox6.Name = "zpsTextBox6";
            this.zpsTextBox6.ReadOnly = true;
            this.zpsTextBox6.Size = new System.Drawing.Size(54, 20);
            this.zpsTextBox6.TabIndex = 28;
            this.zpsTextBox6.TabStop = false;
            this.zpsTextBox6.Text = "0,00";
            this.zpsTextBox6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(262, 107);
            this.label40.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(13, 13);
            this.label40.TabIndex = 24;
            this.label40.Text = "€";
            // 
            // zpsTextBox5
            // 
            this.zpsTextBox5.Location = new System.Drawing.Point(208, 104);
            this.zpsTextBox5.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.zpsTextBox5.Name = "zpsTextBox5";
            this.zpsTextBox5.ReadOnly = true;
            this.zpsTextBox5.Size = new System.Drawing.Size(54, 20);
            this.zpsTextBox5.TabIndex = 23;
            this.zpsTextBox5.TabStop = false;
            this.zpsTextBox5.Text = "0,00";
            this.zpsTextBox5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(262, 81);
            this.label39.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(13, 13);
            this.label39.TabIndex = 19;
            this.label39.Text = "€";
            // 
            // zpsTextBox4
            // 
            this.zpsTextBox4.Location = new System.Drawing.Point(208, 78);
            this.zpsTextBox4.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.zpsTextBox4.Name = "zpsTextBox4";
            this.zpsTextBox4.ReadOnly = true;
            this.zpsTextBox4.Size = new System.Drawing.Size(54, 20);
            this.zpsTextBox4.TabIndex = 18;
            this.zpsTextBox4.TabStop = false;
            this.zpsTextBox4.Text = "0,00";
            this.zpsTextBox4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Location = new System.Drawing.Point(262, 55);
            this.label38.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(13, 13);
            this.label38.TabIndex = 14;
            this.label38.Text = "€";
            // 
            // zpsTextBox3
            // 
            this.zpsTextBox3.Location = new System.Drawing.Point(208, 52);
            this.zpsTextBox3.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.zpsTextBox3.Name = "zpsTextBox3";
            this.zpsTextBox3.ReadOnly = true;
            this.zpsTextBox3.Size = new System.Drawing.Size(54, 20);
            this.zpsTextBox3.TabIndex = 13;
            this.zpsTextBox3.TabStop = false;
            this.zpsTextBox3.Text = "0,00";
            this.zpsTextBox3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(262, 29);
            this.label37.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(13, 13);
            this.label37.TabIndex = 9;
            this.label37.Text = "€";
            // 
            // zpsTextBox2
            // 
            this.zpsTextBox2.Location = new System.Drawing.Point(208, 26);
            this.zpsTextBox2.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.zpsTextBox2.Name = "zpsTextBox2";
            this.zpsTextBox2.ReadOnly = true;
            this.zpsTextBox2.Size = new System.Drawing.Size(54, 20);
            this.zpsTextBox2.TabIndex = 8;
            this.zpsTextBox2.TabStop = false;
            this.zpsTextBox2.Text = "0,00";
            this.zpsTextBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(262, 3);
            this.label36.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(13, 13);
            this.label36.TabIndex = 4;
            this.label36.Text = "€";
            // 
            // zpsTextBox1
            // 
            this.zpsTextBox1.Location = new System.Drawing.Point(208, 0);
            this.zpsTextBox1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.zpsTextBox1.Name = "zpsTextBox1";
            this.zpsTextBox1.ReadOnly = true;
            this.zpsTextBox1.Size = new System.Drawing.Size(54, 20);
            this.zpsTextBox1.TabIndex = 3;
            this.zpsTextBox1.TabStop = false;
            this.zpsTextBox1.Text = "0,00";
            this.zpsTextBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(164, 367);
            this.label34.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(44, 13);
            this.label34.TabIndex = 72;
            this.label34.Text = "Stück =";
            // 
            // zpTextBox15
            // 
            this.zpTextBox15.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "Muenze01", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
            this.zpTextBox15.Location = new System.Drawing.Point(116, 364);
            this.zpTextBox15.Name = "zpTextBox15";
            this.zpTextBox15.Size = new System.Drawing.Size(42, 20);
            this.zpTextBox15.TabIndex = 71;
            this.zpTextBox15.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.zpTextBox15.Enter += new System.EventHandler(this.Textbox_Enter);
            this.zpTextBox15.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Textbox_OnKeyPress);
            this.zpTextBox15.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // bindingSource1
            // 
            this.bindingSource1.DataSource = typeof(Vallalia.Rechnungswesen.KassenBericht);
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(-3, 367);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(113, 13);
            this.label35.TabIndex = 70;
            this.label35.Text = "Anzahl Münzen 0,01 €";
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(164, 341);
            this.label32.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(44, 13);
            this.label32.TabIndex = 67;
            this.label32.Text = "Stück =";
            // 
            // zpTextBox14
            // 
            this.zpTextBox14.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "Muenze02", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
            this.zpTextBox14.Location = new System.Drawing.Point(116, 338);
            this.zpTextBox14.Name = "zpTextBox14";
            this.zpTextBox14.Size = new System.Drawing.Size(42, 20);
            this.zpTextBox14.TabIndex = 66;
            this.zpTextBox14.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.zpTextBox14.Enter += new System.EventHandler(this.Textbox_Enter);
            this.zpTextBox14.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Textbox_OnKeyPress);
            this.zpTextBox14.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(-3, 341);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(113, 13);
            this.label33.TabIndex = 65;
            this.label33.Text = "Anzahl Münzen 0,02 €";
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(164, 315);
            this.label30.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(44, 13);
            this.label30.TabIndex = 62;
            this.label30.Text = "Stück =";
            // 
            // zpTextBox13
            // 
            this.zpTextBox13.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "Muenze05", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
            this.zpTextBox13.Location = new System.Drawing.Point(116, 312);
            this.zpTextBox13.Name = "zpTextBox13";
            this.zpTextBox13.Size = new System.Drawing.Size(42, 20);
            this.zpTextBox13.TabIndex = 61;
            this.zpTextBox13.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.zpTextBox13.Enter += new System.EventHandler(this.Textbox_Enter);
            this.zpTextBox13.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Textbox_OnKeyPress);
            this.zpTextBox13.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(-3, 315);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(113, 13);
            this.label31.TabIndex = 60;
            this.label31.Text = "Anzahl Münzen 0,05 €";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(164, 289);
            this.label28.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(44, 13);
            this.label28.TabIndex = 57;
            this.label28.Text = "Stück =";
            // 
            // zpTextBox12
            // 
            this.zpTextBox12.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "Muenze10", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
            this.zpTextBox12.Location = new System.Drawing.Point(116, 286);
            this.zpTextBox12.Name = "zpTextBox12";
            this.zpTextBox12.Size = new System.Drawing.Size(42, 20);
            this.zpTextBox12.TabIndex = 56;
            this.zpTextBox12.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.zpTextBox12.Enter += new System.EventHandler(this.Textbox_Enter);
            this.zpTextBox12.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Textbox_OnKeyPress);
            this.zpTextBox12.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(-3, 289);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(113, 13);
            this.label29.TabIndex = 55;
            this.label29.Text = "Anzahl Münzen 0,10 €";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(164, 263);
            this.label26.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(44, 13);
            this.label26.TabIndex = 52;
            this.label26.Text = "Stück =";
            // 
            // zpTextBox11
            // 
            this.zpTextBox11.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "Muenze20", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
            this.zpTextBox11.Location = new System.Drawing.Point(116, 260);
            this.zpTextBox11.Name = "zpTextBox11";
            this.zpTextBox11.Size = new System.Drawing.Size(42, 20);
            this.zpTextBox11.TabIndex = 51;
            this.zpTextBox11.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.zpTextBox11.Enter += new System.EventHandler(this.Textbox_Enter);
            this.zpTextBox11.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Textbox_OnKeyPress);
            this.zpTextBox11.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(-3, 263);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(113, 13);
            this.label27.TabIndex = 50;
            this.label27.Text = "Anzahl Münzen 0,20 €";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(164, 237);
            this.label24.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(44, 13);
            this.label24.TabIndex = 47;
            this.label24.Text = "Stück =";
            // 
            // zpTextBox10
            // 
            this.zpTextBox10.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "Muenze50", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
            this.zpTextBox10.Location = new System.Drawing.Point(116, 234);
            this.zpTextBox10.Name = "zpTextBox10";
            this.zpTextBox10.Size = new System.Drawing.Size(42, 20);
            this.zpTextBox10.TabIndex = 46;
            this.zpTextBox10.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.zpTextBox10.Enter += new System.EventHandler(this.Textbox_Enter);
            this.zpTextBox10.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Textbox_OnKeyPress);
            this.zpTextBox10.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(-3, 237);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(113, 13);
            this.label25.TabIndex = 45;
            this.label25.Text = "Anzahl Münzen 0,50 €";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(164, 211);
            this.label22.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(44, 13);
            this.label22.TabIndex = 42;
            this.label22.Text = "Stück =";
            // 
            // zpTextBox9
            // 
            this.zpTextBox9.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "Muenze1", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
            this.zpTextBox9.Location = new System.Drawing.Point(116, 208);
            this.zpTextBox9.Name = "zpTextBox9";
            this.zpTextBox9.Size = new System.Drawing.Size(42, 20);
            this.zpTextBox9.TabIndex = 41;
            this.zpTextBox9.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.zpTextBox9.Enter += new System.EventHandler(this.Textbox_Enter);
            this.zpTextBox9.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Textbox_OnKeyPress);
            this.zpTextBox9.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(-3, 211);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(98, 13);
            this.label23.TabIndex = 40;
            this.label23.Text = "Anzahl Münzen 1 €";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(164, 185);
            this.label20.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(44, 13);
            this.label20.TabIndex = 37;
            this.label20.Text = "Stück =";
            // 
            // zpTextBox8
            // 
            this.zpTextBox8.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "Muenze2", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
            this.zpTextBox8.Location = new System.Drawing.Point(116, 182);
            this.zpTextBox8.Name = "zpTextBox8";
            this.zpTextBox8.Size = new System.Drawing.Size(42, 20);
            this.zpTextBox8.TabIndex = 36;
            this.zpTextBox8.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.zpTextBox8.Enter += new System.EventHandler(this.Textbox_Enter);
            this.zpTextBox8.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Textbox_OnKeyPress);
            this.zpTextBox8.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(-3, 185);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(98, 13);
            this.label21.TabIndex = 35;
            this.label21.Text = "Anzahl Münzen 2 €";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(164, 159);
            this.label18.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(44, 13);
            this.label18.TabIndex = 32;
            this.label18.Text = "Stück =";
            // 
            // zpTextBox7
            // 
            this.zpTextBox7.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "Schein5", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
            this.zpTextBox7.Location = new System.Drawing.Point(116, 156);
            this.zpTextBox7.Name = "zpTextBox7";
            this.zpTextBox7.Size = new System.Drawing.Size(42, 20);
            this.zpTextBox7.TabIndex = 31;
            this.zpTextBox7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.zpTextBox7.Enter += new System.EventHandler(this.Textbox_Enter);
            this.zpTextBox7.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Textbox_OnKeyPress);
            this.zpTextBox7.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(-3, 159);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(99, 13);
            this.label19.TabIndex = 30;
            this.label19.Text = "Anzahl Scheine 5 €";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(164, 133);
            this.label16.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(44, 13);
            this.label16.TabIndex = 27;
            this.label16.Text = "Stück =";
            // 
            // zpTextBox6
            // 
            this.zpTextBox6.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "Schein10", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
            this.zpTextBox6.Location = new System.Drawing.Point(116, 130);
            this.zpTextBox6.Name = "zpTextBox6";
            this.zpTextBox6.Size = new System.Drawing.Size(42, 20);
            this.zpTextBox6.TabIndex = 26;
            this.zpTextBox6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.zpTextBox6.Enter += new System.EventHandler(this.Textbox_Enter);
            this.zpTextBox6.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Textbox_OnKeyPress);
            this.zpTextBox6.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(-3, 133);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(105, 13);
            this.label17.TabIndex = 25;
            this.label17.Text = "Anzahl Scheine 10 €";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(164, 107);
            this.label14.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(44, 13);
            this.label14.TabIndex = 22;
            this.label14.Text = "Stück =";
            // 
            // zpTextBox5
            // 
            this.zpTextBox5.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "Schein20", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
            this.zpTextBox5.Location = new System.Drawing.Point(116, 104);
            this.zpTextBox5.Name = "zpTextBox5";
            this.zpTextBox5.Size = new System.Drawing.Size(42, 20);
            this.zpTextBox5.TabIndex = 21;
            this.zpTextBox5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.zpTextBox5.Enter += new System.EventHandler(this.Textbox_Enter);
            this.zpTextBox5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Textbox_OnKeyPress);
            this.zpTextBox5.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(-3, 107);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(105, 13);
            this.label15.TabIndex = 20;
            this.label15.Text = "Anzahl Scheine 20 €";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(164, 81);
            this.label12.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(44, 13);
            this.label12.TabIndex = 17;
            this.label12.Text = "Stück =";
            // 
            // zpTextBox4
            // 
            this.zpTextBox4.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "Schein50", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
            this.zpTextBox4.Location = new System.Drawing.Point(116, 78);
            this.zpTextBox4.Name = "zpTextBox4";
            this.zpTextBox4.Size = new System.Drawing.Size(42, 20);
            this.zpTextBox4.TabIndex = 16;
            this.zpTextBox4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.zpTextBox4.Enter += new System.EventHandler(this.Textbox_Enter);
            this.zpTextBox4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Textbox_OnKeyPress);
            this.zpTextBox4.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(-3, 81);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(105, 13);
            this.label13.TabIndex = 15;
            this.label13.Text = "Anzahl Scheine 50 €";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(164, 55);
            this.label10.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(44, 13);
            this.label10.TabIndex = 12;
            this.label10.Text = "Stück =";
            // 
            // zpTextBox3
            // 
            this.zpTextBox3.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "Schein100", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
            this.zpTextBox3.Location = new System.Drawing.Point(116, 52);
            this.zpTextBox3.Name = "zpTextBox3";
            this.zpTextBox3.Size = new System.Drawing.Size(42, 20);
            this.zpTextBox3.TabIndex = 11;
            this.zpTextBox3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.zpTextBox3.Enter += new System.EventHandler(this.Textbox_Enter);
            this.zpTextBox3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Textbox_OnKeyPress);
            this.zpTextBox3.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(-3, 55);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(111, 13);
            this.label11.TabIndex = 10;
            this.label11.Text = "Anzahl Scheine 100 €";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(164, 29);
            this.label8.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(44, 13);
            this.label8.TabIndex = 7;
            this.label8.Text = "Stück =";
            // 
            // zpTextBox2
            // 
            this.zpTextBox2.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "Schein200", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
            this.zpTextBox2.Location = new System.Drawing.Point(116, 26);
            this.zpTextBox2.Name = "zpTextBox2";
            this.zpTextBox2.Size = new System.Drawing.Size(42, 20);
            this.zpTextBox2.TabIndex = 6;
            this.zpTextBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.zpTextBox2.Enter += new System.EventHandler(this.Textbox_Enter);
            this.zpTextBox2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Textbox_OnKeyPress);
            this.zpTextBox2.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(-3, 29);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(111, 13);
            this.label9.TabIndex = 5;
            this.label9.Text = "Anzahl Scheine 200 €";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(164, 3);
            this.label7.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(44, 13);
            this.label7.TabIndex = 2;
            this.label7.Text = "Stück =";
            // 
            // zpTextBox1
            // 
            this.zpTextBox1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "Schein500", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
            this.zpTextBox1.Location = new System.Drawing.Point(116, 0);
            this.zpTextBox1.Name = "zpTextBox1";
            this.zpTextBox1.Size = new System.Drawing.Size(42, 20);
            this.zpTextBox1.TabIndex = 1;
            this.zpTextBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.zpTextBox1.Enter += new System.EventHandler(this.Textbox_Enter);
            this.zpTextBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Textbox_OnKeyPress);
            this.zpTextBox1.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(-3, 3);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(111, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Anzahl Scheine 500 €";
            // 
            // divider1
            // 
            this.divider1.Location = new System.Drawing.Point(0, 390);
            this.divider1.Name = "divider1";
            this.divider1.Size = new System.Drawing.Size(275, 1);
            this.divider1.TabIndex = 0;
            // 
            // ZaehlprotokollUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.divider1);
            this.Controls.Add(this.summeEuroLabel);
            this.Controls.Add(this.summeTextBox);
            this.Controls.Add(this.summeLabel);
            this.Controls.Add(this.label50);
            this.Controls.Add(this.zpsTextBox15);
            this.Controls.Add(this.label49);
            this.Controls.Add(this.zpsTextBox14);
            this.Controls.Add(this.label48);
            this.Controls.Add(this.zpsTextBox13);
            this.Controls.Add(this.label47);
            this.Controls.Add(this.zpsTextBox12);
            this.Controls.Add(this.label46);
            this.Controls.Add(this.zpsTextBox11);
            this.Controls.Add(this.label45);
            this.Controls.Add(this.zpsTextBox10);
            this.Controls.Add(this.label44);
            this.Controls.Add(this.zpsTextBox9);
            this.Controls.Add(this.label43);
            this.Controls.Add(this.zpsTextBox8);
            this.Controls.Add(this.label42);
            this.Controls.Add(this.zpsTextBox7);
            this.Controls.Add(this.label41);
            this.Controls.Add(this.zpsTextBox6);
            this.Controls.Add(this.label40);
            this.Controls.Add(this.zpsTextBox5);
            this.Controls.Add(this.label39);
            this.Controls.Add(this.zpsTextBox4);
            this.Controls.Add(this.label38);
            this.Controls.Add(this.zpsTextBox3);
            this.Controls.Add(this.label37);
            this.Controls.Add(this.zpsTextBox2);
            this.Controls.Add(this.label36);
            this.Controls.Add(this.zpsTextBox1);
            this.Controls.Add(this.label34);
            this.Controls.Add(this.zpTextBox15);
            this.Controls.Add(this.label35);
            this.Controls.Add(this.label32);
            this.Controls.Add(this.zpTextBox14);
            this.Controls.Add(this.label33);
            this.Controls.Add(this.label30);
            this.Controls.Add(this.zpTextBox13);
            this.Controls.Add(this.label31);
            this.Controls.Add(this.label28);
            this.Controls.Add(this.zpTextBox12);
            this.Controls.Add(this.label29);
            this.Controls.Add(this.label26);
            this.Controls.Add(this.zpTextBox11);
            this.Controls.Add(this.label27);
            this.Controls.Add(this.label24);
            this.Controls.Add(this.zpTextBox10);
            this.Controls.Add(this.label25);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.zpTextBox9);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.zpTextBox8);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.zpTextBox7);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.zpTextBox6);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.zpTextBox5);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.zpTextBox4);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.zpTextBox3);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.zpTextBox2);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.zpTextBox1);
            this.Controls.Add(this.label6);
            this.Name = "ZaehlprotokollUserControl";
            this.Size = new System.Drawing.Size(275, 417);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label summeEuroLabel;
        private System.Windows.Forms.TextBox summeTextBox;
        private System.Windows.Forms.Label summeLabel;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.TextBox zpsTextBox15;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.TextBox zpsTextBox14;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.TextBox zpsTextBox13;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.TextBox zpsTextBox12;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.TextBox zpsTextBox11;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.TextBox zpsTextBox10;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.TextBox zpsTextBox9;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.TextBox zpsTextBox8;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.TextBox zpsTextBox7;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.TextBox zpsTextBox6;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.TextBox zpsTextBox5;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.TextBox zpsTextBox4;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox zpsTextBox3;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.TextBox zpsTextBox2;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.TextBox zpsTextBox1;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.TextBox zpTextBox15;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox zpTextBox14;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.TextBox zpTextBox13;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox zpTextBox12;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox zpTextBox11;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox zpTextBox10;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox zpTextBox9;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox zpTextBox8;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox zpTextBox7;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox zpTextBox6;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox zpTextBox5;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox zpTextBox4;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox zpTextBox3;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox zpTextBox2;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox zpTextBox1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.BindingSource bindingSource1;
        private Vallalia.Common.Controls.Divider divider1;
    }
}
