namespace Vallalia.Rechnungswesen.Maske
{
    partial class BuchungMaskeKontenwerteControl
    {
        private System.ComponentModel.IContainer components;

        #region Vom Komponenten-Designer generierter Code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.kontoNrPanel = new System.Windows.Forms.Panel();
            this.gkontoNrTxt = new System.Windows.Forms.Label();
            this.kontoNrLb = new System.Windows.Forms.Label();
            this.kontoNrTxt = new System.Windows.Forms.Label();
            this.kontoBezPanel = new System.Windows.Forms.Panel();
            this.gkontoBezTxt = new System.Windows.Forms.Label();
            this.kontoBezLb = new System.Windows.Forms.Label();
            this.kontoBezTxt = new System.Windows.Forms.Label();
            this.kontoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.gkontoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.saldoPanel = new System.Windows.Forms.Panel();
            this.gkontoSaldoTxt = new System.Windows.Forms.Label();
            this.saldoLb = new System.Windows.Forms.Label();
            this.kontoSaldoTxt = new System.Windows.Forms.Label();
            this.saldoOposPanel = new System.Windows.Forms.Panel();
            this.gkontoSaldoOposLb = new System.Windows.Forms.Label();
            this.saldoOposLb = new System.Windows.Forms.Label();
            this.kontoSaldoOposLb = new System.Windows.Forms.Label();
            this.differenzPanel = new System.Windows.Forms.Panel();
            this.gkontoDifferenzLb = new System.Windows.Forms.Label();
            this.differenzLb = new System.Windows.Forms.Label();
            this.kontoDifferenzLb = new System.Windows.Forms.Label();
            this.bewegungPanel = new System.Windows.Forms.Panel();
            this.gkontoBewegungLb = new System.Windows.Forms.Label();
            this.bewegungLb = new System.Windows.Forms.Label();
            this.kontoBewegungLb = new System.Windows.Forms.Label();
            this.typPanel = new System.Windows.Forms.Panel();
            this.gkontoTypLb = new System.Windows.Forms.Label();
            this.typLb = new System.Windows.Forms.Label();
            this.kontoTypLb = new System.Windows.Forms.Label();
            this.buchungBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.solmerexKtrPanel = new System.Windows.Forms.Panel();
            this.solmerexBezPanel = new System.Windows.Forms.Panel();
            this.solmerexBezLb = new System.Windows.Forms.Label();
            this.solmerexBezTxt = new System.Windows.Forms.Label();
            this.solmerexNrPanel = new System.Windows.Forms.Panel();
            this.solmerexNrLb = new System.Windows.Forms.Label();
            this.solmerexNrTxt = new System.Windows.Forms.Label();
            this.ktrNrPanel = new System.Windows.Forms.Panel();
            this.ktrNrLb = new System.Windows.Forms.Label();
            this.ktrNrTxt = new System.Windows.Forms.Label();
            this.ktrBezPanel = new System.Windows.Forms.Panel();
            this.ktrBezLb = new System.Windows.Forms.Label();
            this.ktrBezTxt = new System.Windows.Forms.Label();
            this.kontenPanel = new System.Windows.Forms.Panel();
            this.loadingPanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.label1 = new System.Windows.Forms.Label();
            this.loadingViewTimer = new System.Windows.Forms.Timer(this.components);
            this.kontoNrPanel.SuspendLayout();
            this.kontoBezPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontoBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gkontoBindingSource)).BeginInit();
            this.saldoPanel.SuspendLayout();
            this.saldoOposPanel.SuspendLayout();
            this.differenzPanel.SuspendLayout();
            this.bewegungPanel.SuspendLayout();
            this.typPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buchungBindingSource)).BeginInit();
            this.solmerexKtrPanel.SuspendLayout();
            this.solmerexBezPanel.SuspendLayout();
            this.solmerexNrPanel.SuspendLayout();
            this.ktrNrPanel.SuspendLayout();
            this.ktrBezPanel.SuspendLayout();
            this.kontenPanel.SuspendLayout();
            this.loadingPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kontoNrPanel
            // 
            this.kontoNrPanel.Controls.Add(this.gkontoNrTxt);
            this.kontoNrPanel.Controls.Add(this.kontoNrLb);
            this.kontoNrPanel.Controls.Add(this.kontoNrTxt);
            this.kontoNrPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.kontoNrPanel.Location = new System.Drawing.Point(0, 0);
            this.kontoNrPanel.Name = "kontoNrPanel";
            this.kontoNrPanel.Size = new System.Drawing.Size(114, 54);
            this.kontoNrPanel.TabIndex = 1;
            // 
            // gkontoNrTxt
            // 
            this.gkontoNrTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gkontoNrTxt.Location = new System.Drawing.Point(3, 13);
            this.gkontoNrTxt.Name = "gkontoNrTxt";
            this.gkontoNrTxt.Size = new System.Drawing.Size(108, 18);
            this.gkontoNrTxt.TabIndex = 3;
            this.gkontoNrTxt.Text = "0";
            this.gkontoNrTxt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.gkontoNrTxt.Click += new System.EventHandler(this.kontenNrBezsTxts_Click);
            // 
            // kontoNrLb
            // 
            this.kontoNrLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoNrLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.kontoNrLb.Location = new System.Drawing.Point(3, 0);
            this.kontoNrLb.Name = "kontoNrLb";
            this.kontoNrLb.Size = new System.Drawing.Size(108, 13);
            this.kontoNrLb.TabIndex = 2;
            this.kontoNrLb.Text = "G-Konto / Konto";
            // 
            // kontoNrTxt
            // 
            this.kontoNrTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoNrTxt.Location = new System.Drawing.Point(3, 33);
            this.kontoNrTxt.Name = "kontoNrTxt";
            this.kontoNrTxt.Size = new System.Drawing.Size(108, 18);
            this.kontoNrTxt.TabIndex = 2;
            this.kontoNrTxt.Text = "0";
            this.kontoNrTxt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.kontoNrTxt.Click += new System.EventHandler(this.kontenNrBezsTxts_Click);
            // 
            // kontoBezPanel
            // 
            this.kontoBezPanel.Controls.Add(this.gkontoBezTxt);
            this.kontoBezPanel.Controls.Add(this.kontoBezLb);
            this.kontoBezPanel.Controls.Add(this.kontoBezTxt);
            this.kontoBezPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kontoBezPanel.Location = new System.Drawing.Point(114, 0);
            this.kontoBezPanel.Name = "kontoBezPanel";
            this.kontoBezPanel.Size = new System.Drawing.Size(197, 54);
            this.kontoBezPanel.TabIndex = 2;
            // 
            // gkontoBezTxt
            // 
            this.gkontoBezTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gkontoBezTxt.Location = new System.Drawing.Point(3, 13);
            this.gkontoBezTxt.Name = "gkontoBezTxt";
            this.gkontoBezTxt.Size = new System.Drawing.Size(191, 18);
            this.gkontoBezTxt.TabIndex = 3;
            this.gkontoBezTxt.Text = "0";
            this.gkontoBezTxt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.gkontoBezTxt.UseMnemonic = false;
            this.gkontoBezTxt.Click += new System.EventHandler(this.kontenNrBezsTxts_Click);
            // 
            // kontoBezLb
            // 
            this.kontoBezLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoBezLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.kontoBezLb.Location = new System.Drawing.Point(3, 0);
            this.kontoBezLb.Name = "kontoBezLb";
            this.kontoBezLb.Size = new System.Drawing.Size(191, 13);
            this.kontoBezLb.TabIndex = 2;
            this.kontoBezLb.Text = "Bezeichnung";
            // 
            // kontoBezTxt
            // 
            this.kontoBezTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoBezTxt.Location = new System.Drawing.Point(3, 33);
            this.kontoBezTxt.Name = "kontoBezTxt";
            this.kontoBezTxt.Size = new System.Drawing.Size(191, 18);
            this.kontoBezTxt.TabIndex = 2;
            this.kontoBezTxt.Text = "0";
            this.kontoBezTxt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.kontoBezTxt.UseMnemonic = false;
            this.kontoBezTxt.Click += new System.EventHandler(this.kontenNrBezsTxts_Click);
            // 
            // saldoPanel
            // 
            this.saldoPanel.Controls.Add(this.gkontoSaldoTxt);
            this.saldoPanel.Controls.Add(this.saldoLb);
            this.saldoPanel.Controls.Add(this.kontoSaldoTxt);
            this.saldoPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.saldoPanel.Location = new System.Drawing.Point(491, 0);
            this.saldoPanel.Name = "saldoPanel";
            this.saldoPanel.Size = new System.Drawing.Size(90, 54);
            this.saldoPanel.TabIndex = 7;
            // 
            // gkontoSaldoTxt
            // 
            this.gkontoSaldoTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gkontoSaldoTxt.Location = new System.Drawing.Point(3, 13);
            this.gkontoSaldoTxt.Name = "gkontoSaldoTxt";
            this.gkontoSaldoTxt.Size = new System.Drawing.Size(84, 18);
            this.gkontoSaldoTxt.TabIndex = 3;
            this.gkontoSaldoTxt.Text = "0";
            this.gkontoSaldoTxt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // saldoLb
            // 
            this.saldoLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.saldoLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.saldoLb.Location = new System.Drawing.Point(3, 0);
            this.saldoLb.Name = "saldoLb";
            this.saldoLb.Size = new System.Drawing.Size(84, 13);
            this.saldoLb.TabIndex = 2;
            this.saldoLb.Text = "Saldo";
            this.saldoLb.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // kontoSaldoTxt
            // 
            this.kontoSaldoTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoSaldoTxt.Location = new System.Drawing.Point(3, 33);
            this.kontoSaldoTxt.Name = "kontoSaldoTxt";
            this.kontoSaldoTxt.Size = new System.Drawing.Size(84, 18);
            this.kontoSaldoTxt.TabIndex = 2;
            this.kontoSaldoTxt.Text = "0";
            this.kontoSaldoTxt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // saldoOposPanel
            // 
            this.saldoOposPanel.Controls.Add(this.gkontoSaldoOposLb);
            this.saldoOposPanel.Controls.Add(this.saldoOposLb);
            this.saldoOposPanel.Controls.Add(this.kontoSaldoOposLb);
            this.saldoOposPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.saldoOposPanel.Location = new System.Drawing.Point(581, 0);
            this.saldoOposPanel.Name = "saldoOposPanel";
            this.saldoOposPanel.Size = new System.Drawing.Size(90, 54);
            this.saldoOposPanel.TabIndex = 8;
            // 
            // gkontoSaldoOposLb
            // 
            this.gkontoSaldoOposLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gkontoSaldoOposLb.Location = new System.Drawing.Point(3, 13);
            this.gkontoSaldoOposLb.Name = "gkontoSaldoOposLb";
            this.gkontoSaldoOposLb.Size = new System.Drawing.Size(84, 18);
            this.gkontoSaldoOposLb.TabIndex = 3;
            this.gkontoSaldoOposLb.Text = "0";
            this.gkontoSaldoOposLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.gkontoSaldoOposLb.Click += new System.EventHandler(this.kontoSaldoOposLbs_Click);
            // 
            // saldoOposLb
            // 
            this.saldoOposLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.saldoOposLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.saldoOposLb.Location = new System.Drawing.Point(3, 0);
            this.saldoOposLb.Name = "saldoOposLb";
            this.saldoOposLb.Size = new System.Drawing.Size(84, 13);
            this.saldoOposLb.TabIndex = 2;
            this.saldoOposLb.Text = "Saldo OPOS";
            this.saldoOposLb.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // kontoSaldoOposLb
            // 
            this.kontoSaldoOposLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoSaldoOposLb.Location = new System.Drawing.Point(3, 33);
            this.kontoSaldoOposLb.Name = "kontoSaldoOposLb";
            this.kontoSaldoOposLb.Size = new System.Drawing.Size(84, 18);
            this.kontoSaldoOposLb.TabIndex = 2;
            this.kontoSaldoOposLb.Text = "0";
            this.kontoSaldoOposLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.kontoSaldoOposLb.Click += new System.EventHandler(this.kontoSaldoOposLbs_Click);
            // 
            // differenzPanel
            // 
            this.differenzPanel.Controls.Add(this.gkontoDifferenzLb);
            this.differenzPanel.Controls.Add(this.differenzLb);
            this.differenzPanel.Controls.Add(this.kontoDifferenzLb);
            this.differenzPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.differenzPanel.Location = new System.Drawing.Point(671, 0);
            this.differenzPanel.Name = "differenzPanel";
            this.differenzPanel.Size = new System.Drawing.Size(90, 54);
            this.differenzPanel.TabIndex = 9;
            // 
            // gkontoDifferenzLb
            // 
            this.gkontoDifferenzLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gkontoDifferenzLb.Location = new System.Drawing.Point(3, 13);
            this.gkontoDifferenzLb.Name = "gkontoDifferenzLb";
            this.gkontoDifferenzLb.Size = new System.Drawing.Size(84, 18);
            this.gkontoDifferenzLb.TabIndex = 3;
            this.gkontoDifferenzLb.Text = "0";
            this.gkontoDifferenzLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // differenzLb
            // 
            this.differenzLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.differenzLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.differenzLb.Location = new System.Drawing.Point(3, 0);
            this.differenzLb.Name = "differenzLb";
            this.differenzLb.Size = new System.Drawing.Size(84, 13);
            this.differenzLb.TabIndex = 2;
            this.differenzLb.Text = "Differenz";
            this.differenzLb.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // kontoDifferenzLb
            // 
            this.kontoDifferenzLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoDifferenzLb.Location = new System.Drawing.Point(3, 33);
            this.kontoDifferenzLb.Name = "kontoDifferenzLb";
            this.kontoDifferenzLb.Size = new System.Drawing.Size(84, 18);
            this.kontoDifferenzLb.TabIndex = 2;
            this.kontoDifferenzLb.Text = "0";
            this.kontoDifferenzLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // bewegungPanel
            // 
            this.bewegungPanel.Controls.Add(this.gkontoBewegungLb);
            this.bewegungPanel.Controls.Add(this.bewegungLb);
            this.bewegungPanel.Controls.Add(this.kontoBewegungLb);
            this.bewegungPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.bewegungPanel.Location = new System.Drawing.Point(401, 0);
            this.bewegungPanel.Name = "bewegungPanel";
            this.bewegungPanel.Size = new System.Drawing.Size(90, 54);
            this.bewegungPanel.TabIndex = 8;
            // 
            // gkontoBewegungLb
            // 
            this.gkontoBewegungLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gkontoBewegungLb.Location = new System.Drawing.Point(3, 13);
            this.gkontoBewegungLb.Name = "gkontoBewegungLb";
            this.gkontoBewegungLb.Size = new System.Drawing.Size(84, 18);
            this.gkontoBewegungLb.TabIndex = 3;
            this.gkontoBewegungLb.Text = "0";
            this.gkontoBewegungLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.gkontoBewegungLb.Click += new System.EventHandler(this.kontoBewegungLbs_Click);
            // 
            // bewegungLb
            // 
            this.bewegungLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.bewegungLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bewegungLb.Location = new System.Drawing.Point(3, 0);
            this.bewegungLb.Name = "bewegungLb";
            this.bewegungLb.Size = new System.Drawing.Size(84, 13);
            this.bewegungLb.TabIndex = 2;
            this.bewegungLb.Text = "Bewegung";
            this.bewegungLb.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // kontoBewegungLb
            // 
            this.kontoBewegungLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoBewegungLb.Location = new System.Drawing.Point(3, 33);
            this.kontoBewegungLb.Name = "kontoBewegungLb";
            this.kontoBewegungLb.Size = new System.Drawing.Size(84, 18);
            this.kontoBewegungLb.TabIndex = 2;
            this.kontoBewegungLb.Text = "0";
            this.kontoBewegungLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.kontoBewegungLb.Click += new System.EventHandler(this.kontoBewegungLbs_Click);
            // 
            // typPanel
            // 
            this.typPanel.Controls.Add(this.gkontoTypLb);
            this.typPanel.Controls.Add(this.typLb);
            this.typPanel.Controls.Add(this.kontoTypLb);
            this.typPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.typPanel.Location = new System.Drawing.Point(311, 0);
            this.typPanel.Name = "typPanel";
            this.typPanel.Size = new System.Drawing.Size(90, 54);
            this.typPanel.TabIndex = 9;
            // 
            // gkontoTypLb
            // 
            this.gkontoTypLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gkontoTypLb.Location = new System.Drawing.Point(3, 13);
            this.gkontoTypLb.Name = "gkontoTypLb";
            this.gkontoTypLb.Size = new System.Drawing.Size(84, 18);
            this.gkontoTypLb.TabIndex = 3;
            this.gkontoTypLb.Text = "0";
            this.gkontoTypLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // typLb
            // 
            this.typLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.typLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.typLb.Location = new System.Drawing.Point(3, 0);
            this.typLb.Name = "typLb";
            this.typLb.Size = new System.Drawing.Size(84, 13);
            this.typLb.TabIndex = 2;
            this.typLb.Text = "Typ";
            this.typLb.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // kontoTypLb
            // 
            this.kontoTypLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoTypLb.Location = new System.Drawing.Point(3, 33);
            this.kontoTypLb.Name = "kontoTypLb";
            this.kontoTypLb.Size = new System.Drawing.Size(84, 18);
            this.kontoTypLb.TabIndex = 2;
            this.kontoTypLb.Text = "0";
            this.kontoTypLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // solmerexKtrPanel
            // 
            this.solmerexKtrPanel.Controls.Add(this.solmerexBezPanel);
            this.solmerexKtrPanel.Controls.Add(this.solmerexNrPanel);
            this.solmerexKtrPanel.Controls.Add(this.ktrNrPanel);
            this.solmerexKtrPanel.Controls.Add(this.ktrBezPanel);
            this.solmerexKtrPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.solmerexKtrPanel.Location = new System.Drawing.Point(0, 54);
            this.solmerexKtrPanel.Name = "solmerexKtrPanel";
            this.solmerexKtrPanel.Size = new System.Drawing.Size(761, 34);
            this.solmerexKtrPanel.TabIndex = 4;
            // 
            // solmerexBezPanel
            // 
            this.solmerexBezPanel.Controls.Add(this.solmerexBezLb);
            this.solmerexBezPanel.Controls.Add(this.solmerexBezTxt);
            this.solmerexBezPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.solmerexBezPanel.Location = new System.Drawing.Point(114, 0);
            this.solmerexBezPanel.Name = "solmerexBezPanel";
            this.solmerexBezPanel.Size = new System.Drawing.Size(197, 34);
            this.solmerexBezPanel.TabIndex = 3;
            // 
            // solmerexBezLb
            // 
            this.solmerexBezLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.solmerexBezLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.solmerexBezLb.Location = new System.Drawing.Point(3, 0);
            this.solmerexBezLb.Name = "solmerexBezLb";
            this.solmerexBezLb.Size = new System.Drawing.Size(191, 13);
            this.solmerexBezLb.TabIndex = 2;
            this.solmerexBezLb.Text = "Bezeichnung";
            // 
            // solmerexBezTxt
            // 
            this.solmerexBezTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.solmerexBezTxt.Location = new System.Drawing.Point(3, 13);
            this.solmerexBezTxt.Name = "solmerexBezTxt";
            this.solmerexBezTxt.Size = new System.Drawing.Size(191, 18);
            this.solmerexBezTxt.TabIndex = 2;
            this.solmerexBezTxt.Text = "0";
            this.solmerexBezTxt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.solmerexBezTxt.UseMnemonic = false;
            // 
            // solmerexNrPanel
            // 
            this.solmerexNrPanel.Controls.Add(this.solmerexNrLb);
            this.solmerexNrPanel.Controls.Add(this.solmerexNrTxt);
            this.solmerexNrPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.solmerexNrPanel.Location = new System.Drawing.Point(0, 0);
            this.solmerexNrPanel.Name = "solmerexNrPanel";
            this.solmerexNrPanel.Size = new System.Drawing.Size(114, 34);
            this.solmerexNrPanel.TabIndex = 2;
            // 
            // solmerexNrLb
            // 
            this.solmerexNrLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.solmerexNrLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.solmerexNrLb.Location = new System.Drawing.Point(3, 0);
            this.solmerexNrLb.Name = "solmerexNrLb";
            this.solmerexNrLb.Size = new System.Drawing.Size(108, 13);
            this.solmerexNrLb.TabIndex = 2;
            this.solmerexNrLb.Text = "Kostenstelle";
            // 
            // solmerexNrTxt
            // 
            this.solmerexNrTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.solmerexNrTxt.Location = new System.Drawing.Point(3, 13);
            this.solmerexNrTxt.Name = "solmerexNrTxt";
            this.solmerexNrTxt.Size = new System.Drawing.Size(108, 18);
            this.solmerexNrTxt.TabIndex = 2;
            this.solmerexNrTxt.Text = "0";
            this.solmerexNrTxt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ktrNrPanel
            // 
            this.ktrNrPanel.Controls.Add(this.ktrNrLb);
            this.ktrNrPanel.Controls.Add(this.ktrNrTxt);
            this.ktrNrPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.ktrNrPanel.Location = new System.Drawing.Point(311, 0);
            this.ktrNrPanel.Name = "ktrNrPanel";
            this.ktrNrPanel.Size = new System.Drawing.Size(90, 34);
            this.ktrNrPanel.TabIndex = 3;
            // 
            // ktrNrLb
            // 
            this.ktrNrLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ktrNrLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ktrNrLb.Location = new System.Drawing.Point(3, 0);
            this.ktrNrLb.Name = "ktrNrLb";
            this.ktrNrLb.Size = new System.Drawing.Size(84, 13);
            this.ktrNrLb.TabIndex = 2;
            this.ktrNrLb.Text = "Kostenträger";
            // 
            // ktrNrTxt
            // 
            this.ktrNrTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ktrNrTxt.Location = new System.Drawing.Point(3, 13);
            this.ktrNrTxt.Name = "ktrNrTxt";
            this.ktrNrTxt.Size = new System.Drawing.Size(84, 18);
            this.ktrNrTxt.TabIndex = 2;
            this.ktrNrTxt.Text = "0";
            this.ktrNrTxt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ktrBezPanel
            // 
            this.ktrBezPanel.Controls.Add(this.ktrBezLb);
            this.ktrBezPanel.Controls.Add(this.ktrBezTxt);
            this.ktrBezPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.ktrBezPanel.Location = new System.Drawing.Point(401, 0);
            this.ktrBezPanel.Name = "ktrBezPanel";
            this.ktrBezPanel.Size = new System.Drawing.Size(360, 34);
            this.ktrBezPanel.TabIndex = 4;
            // 
            // ktrBezLb
            // 
            this.ktrBezLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ktrBezLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ktrBezLb.Location = new System.Drawing.Point(3, 0);
            this.ktrBezLb.Name = "ktrBezLb";
            this.ktrBezLb.Size = new System.Drawing.Size(354, 13);
            this.ktrBezLb.TabIndex = 2;
            this.ktrBezLb.Text = "Bezeichnung";
            // 
            // ktrBezTxt
            // 
            this.ktrBezTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ktrBezTxt.Location = new System.Drawing.Point(3, 13);
            this.ktrBezTxt.Name = "ktrBezTxt";
            this.ktrBezTxt.Size = new System.Drawing.Size(354, 18);
            this.ktrBezTxt.TabIndex = 2;
            this.ktrBezTxt.Text = "0";
            this.ktrBezTxt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ktrBezTxt.UseMnemonic = false;
            // 
            // kontenPanel
            // 
            this.kontenPanel.Controls.Add(this.kontoBezPanel);
            this.kontenPanel.Controls.Add(this.typPanel);
            this.kontenPanel.Controls.Add(this.bewegungPanel);
            this.kontenPanel.Controls.Add(this.saldoPanel);
            this.kontenPanel.Controls.Add(this.saldoOposPanel);
            this.kontenPanel.Controls.Add(this.differenzPanel);
            this.kontenPanel.Controls.Add(this.kontoNrPanel);
            this.kontenPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.kontenPanel.Location = new System.Drawing.Point(0, 0);
            this.kontenPanel.Name = "kontenPanel";
            this.kontenPanel.Size = new System.Drawing.Size(761, 54);
            this.kontenPanel.TabIndex = 3;
            // 
            // loadingPanel
            // 
            this.loadingPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.loadingPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.loadingPanel.Controls.Add(this.label1);
            this.loadingPanel.Location = new System.Drawing.Point(316, 28);
            this.loadingPanel.Name = "loadingPanel";
            this.loadingPanel.Size = new System.Drawing.Size(128, 34);
            this.loadingPanel.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(1, 1);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(126, 32);
            this.label1.TabIndex = 0;
            this.label1.Text = "Wird ermittelt ...";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // loadingViewTimer
            // 
            this.loadingViewTimer.Interval = 400;
            this.loadingViewTimer.Tick += new System.EventHandler(this.loadingViewTimer_Tick);
            // 
            // BuchungMaskeKontenwerteControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.loadingPanel);
            this.Controls.Add(this.solmerexKtrPanel);
            this.Controls.Add(this.kontenPanel);
            this.Name = "BuchungMaskeKontenwerteControl";
            this.Size = new System.Drawing.Size(761, 91);
            this.kontoNrPanel.ResumeLayout(false);
            this.kontoBezPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kontoBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gkontoBindingSource)).EndInit();
            this.saldoPanel.ResumeLayout(false);
            this.saldoOposPanel.ResumeLayout(false);
            this.differenzPanel.ResumeLayout(false);
            this.bewegungPanel.ResumeLayout(false);
            this.typPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.buchungBindingSource)).EndInit();
            this.solmerexKtrPanel.ResumeLayout(false);
            this.solmerexBezPanel.ResumeLayout(false);
            this.solmerexNrPanel.ResumeLayout(false);
            this.ktrNrPanel.ResumeLayout(false);
            this.ktrBezPanel.ResumeLayout(false);
            this.kontenPanel.ResumeLayout(false);
            this.loadingPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel kontoNrPanel;
        private System.Windows.Forms.Label gkontoNrTxt;
        private System.Windows.Forms.Label kontoNrLb;
        private System.Windows.Forms.Label kontoNrTxt;
        private System.Windows.Forms.Panel kontoBezPanel;
        private System.Windows.Forms.Label gkontoBezTxt;
        private System.Windows.Forms.Label kontoBezLb;
        private System.Windows.Forms.Label kontoBezTxt;
        private System.Windows.Forms.BindingSource kontoBindingSource;
        private System.Windows.Forms.BindingSource gkontoBindingSource;
        private System.Windows.Forms.Panel saldoPanel;
        private System.Windows.Forms.Label gkontoSaldoTxt;
        private System.Windows.Forms.Label saldoLb;
        private System.Windows.Forms.Label kontoSaldoTxt;
        private System.Windows.Forms.Panel saldoOposPanel;
        private System.Windows.Forms.Label gkontoSaldoOposLb;
        private System.Windows.Forms.Label saldoOposLb;
        private System.Windows.Forms.Label kontoSaldoOposLb;
        private System.Windows.Forms.Panel differenzPanel;
        private System.Windows.Forms.Label gkontoDifferenzLb;
        private System.Windows.Forms.Label differenzLb;
        private System.Windows.Forms.Label kontoDifferenzLb;
        private System.Windows.Forms.Panel bewegungPanel;
        private System.Windows.Forms.Label gkontoBewegungLb;
        private System.Windows.Forms.Label bewegungLb;
        private System.Windows.Forms.Label kontoBewegungLb;
        private System.Windows.Forms.Panel typPanel;
        private System.Windows.Forms.Label gkontoTypLb;
        private System.Windows.Forms.Label typLb;
        private System.Windows.Forms.Label kontoTypLb;
        private System.Windows.Forms.BindingSource buchungBindingSource;
        private System.Windows.Forms.Panel solmerexKtrPanel;
        private System.Windows.Forms.Panel solmerexNrPanel;
        private System.Windows.Forms.Label solmerexNrLb;
        private System.Windows.Forms.Label solmerexNrTxt;
        private System.Windows.Forms.Panel ktrNrPanel;
        private System.Windows.Forms.Label ktrNrLb;
        private System.Windows.Forms.Label ktrNrTxt;
        private System.Windows.Forms.Panel solmerexBezPanel;
        private System.Windows.Forms.Label solmerexBezLb;
        private System.Windows.Forms.Label solmerexBezTxt;
        private System.Windows.Forms.Panel ktrBezPanel;
        private System.Windows.Forms.Label ktrBezLb;
        private System.Windows.Forms.Label ktrBezTxt;
        private System.Windows.Forms.Panel kontenPanel;
        private Vallalia.Common.Controls.VisualStylePanel loadingPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer loadingViewTimer;
    }
}
