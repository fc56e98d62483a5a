#pragma warning disable 0618
using TelriTor.Common.UI.Controls;

namespace TelriTor.PowerPack.Adapter.JsonSource
{
    public partial class JsonSourcePropertyPage : PowerPack.Controls.BaseComponentPage, Controls.IDTSPersistSupport
    {
        /// <summary>
        /// Each call builds brand-new controls and appends them to the page, so the fields always
        /// point at the instances from the latest call. Property values are assigned before the
        /// matching += where both appear, so no handler runs while the tree is still
        /// half-configured. For example, dqc.Value is set before ValueChanged is wired to dxk, and
        /// diq.Text before TextChanged is wired to dtj.
        /// </summary>
        private void dww()
        {
            // dhu holds non-visual components; din is created with it below, so disposing dhu also
            // disposes the tooltip component.
            dhu = new System.ComponentModel.Container();
            // ComponentResourceManager reads the resources embedded for the JsonSourcePropertyPage
            // type. Each GetString call below looks a string up by a key built from control name
            // and property, such as "dhx.ToolTip", and returns null when the key is absent.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JsonSourcePropertyPage));
            // Every field is constructed before any is configured. Later steps that reference
            // another control, such as dij.Controls.Add(dhy) before dhy's own settings, therefore
            // always receive a non-null object.
            dhv = new System.Windows.Forms.Button();
            dhw = new System.Windows.Forms.Label();
            dhx = new System.Windows.Forms.ComboBox();
            dhz = new System.Windows.Forms.LinkLabel();
            dia = new PowerPack.Controls.VariablePicker();
            dib = new PowerPack.Controls.VariablePicker();
            dic = new System.Windows.Forms.Label();
            did = new TelriTor.Common.UI.Controls.PathTextBox();
            die = new System.Windows.Forms.LinkLabel();
            dif = new System.Windows.Forms.LinkLabel();
            dig = new System.Windows.Forms.Label();
            dih = new System.Windows.Forms.Label();
            dii = new System.Windows.Forms.NumericUpDown();
            dij = new System.Windows.Forms.Panel();
            dhy = new TelriTor.Common.UI.Controls.SyntaxEditor();
            dil = new System.Windows.Forms.Panel();
            dik = new System.Windows.Forms.Panel();
            dim = new System.Windows.Forms.LinkLabel();
            // Passing dhu registers the tooltip with that container. din then becomes the single
            // extender through which every SetToolTip call in this method attaches hover text.
            din = new System.Windows.Forms.ToolTip(dhu);
            dip = new System.Windows.Forms.CheckBox();
            diq = new System.Windows.Forms.TextBox();
            djh = new System.Windows.Forms.Label();
            djj = new System.Windows.Forms.NumericUpDown();
            djl = new System.Windows.Forms.CheckBox();
            djg = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            djo = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            djr = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            dkm = new System.Windows.Forms.CheckBox();
            dkl = new System.Windows.Forms.CheckBox();
            dkn = new System.Windows.Forms.Label();
            dku = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            dkt = new System.Windows.Forms.Label();
            dkw = new System.Windows.Forms.CheckBox();
            dlr = new System.Windows.Forms.CheckBox();
            dly = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            dmx = new System.Windows.Forms.ComboBox();
            dnc = new System.Windows.Forms.LinkLabel();
            dne = new System.Windows.Forms.CheckBox();
            dng = new System.Windows.Forms.CheckBox();
            dnp = new TelriTor.Common.UI.Controls.PathTextBox();
            dno = new TelriTor.Common.UI.Controls.PathTextBox();
            dnw = new System.Windows.Forms.ComboBox();
            dod = new System.Windows.Forms.ComboBox();
            dog = new System.Windows.Forms.LinkLabel();
            dpa = new System.Windows.Forms.CheckBox();
            dps = new System.Windows.Forms.CheckBox();
            dpx = new System.Windows.Forms.LinkLabel();
            dqb = new System.Windows.Forms.LinkLabel();
            dqc = new System.Windows.Forms.NumericUpDown();
            dqd = new System.Windows.Forms.CheckBox();
            dqe = new TelriTor.Common.UI.Controls.PathTextBox();
            dqj = new System.Windows.Forms.ComboBox();
            dqq = new TelriTor.Common.UI.Controls.PathTextBox();
            dqo = new TelriTor.Common.UI.Controls.PathTextBox();
            dqw = new System.Windows.Forms.ComboBox();
            dra = new System.Windows.Forms.CheckBox();
            drb = new System.Windows.Forms.Label();
            drd = new System.Windows.Forms.CheckBox();
            dri = new TelriTor.Common.UI.Controls.PathTextBox();
            drg = new TelriTor.Common.UI.Controls.PathTextBox();
            dlz = new System.Windows.Forms.Label();
            dof = new System.Windows.Forms.LinkLabel();
            dme = new System.Windows.Forms.ComboBox();
            dlk = new TelriTor.Common.UI.Controls.PathTextBox();
            djx = new System.Windows.Forms.Label();
            dkh = new System.Windows.Forms.Label();
            djd = new System.Windows.Forms.Label();
            dio = new System.Windows.Forms.CheckBox();
            dir = new System.Windows.Forms.Label();
            dis = new System.Windows.Forms.Panel();
            diy = new System.Windows.Forms.TabControl();
            diz = new System.Windows.Forms.TabPage();
            dnm = new Common.UI.Controls.HttpRequestParametersControl();
            dja = new System.Windows.Forms.TabPage();
            djb = new Common.UI.Controls.ProxySettings();
            djc = new System.Windows.Forms.TabPage();
            drr = new System.Windows.Forms.Panel();
            dnn = new System.Windows.Forms.Label();
            djq = new System.Windows.Forms.Label();
            dmw = new System.Windows.Forms.Label();
            dlv = new System.Windows.Forms.Panel();
            dji = new System.Windows.Forms.Panel();
            djp = new System.Windows.Forms.Label();
            djn = new System.Windows.Forms.Label();
            dje = new System.Windows.Forms.Label();
            djf = new System.Windows.Forms.Label();
            dlw = new System.Windows.Forms.Panel();
            drs = new System.Windows.Forms.Label();
            drp = new System.Windows.Forms.Panel();
            dru = new Common.UI.Controls.InfoPanel();
            drt = new System.Windows.Forms.Label();
            drq = new System.Windows.Forms.Label();
            dqs = new System.Windows.Forms.Label();
            dqr = new System.Windows.Forms.Label();
            dqp = new System.Windows.Forms.Label();
            dna = new System.Windows.Forms.NumericUpDown();
            dnb = new System.Windows.Forms.Label();
            dmy = new System.Windows.Forms.Label();
            dmz = new PowerPack.Controls.VariablePicker();
            dms = new System.Windows.Forms.Panel();
            dmt = new System.Windows.Forms.RadioButton();
            dmu = new System.Windows.Forms.RadioButton();
            dmi = new System.Windows.Forms.Label();
            dmd = new System.Windows.Forms.Label();
            dma = new System.Windows.Forms.Label();
            dmb = new System.Windows.Forms.Label();
            dmc = new System.Windows.Forms.NumericUpDown();
            dlx = new System.Windows.Forms.Label();
            dmf = new System.Windows.Forms.Panel();
            dml = new System.Windows.Forms.Label();
            dmj = new System.Windows.Forms.Label();
            dmk = new System.Windows.Forms.NumericUpDown();
            dmg = new System.Windows.Forms.Label();
            dmh = new System.Windows.Forms.NumericUpDown();
            dmp = new System.Windows.Forms.Panel();
            dmq = new System.Windows.Forms.NumericUpDown();
            dmr = new System.Windows.Forms.Label();
            dmm = new System.Windows.Forms.Panel();
            dmn = new Common.UI.Controls.WaterMarkTextBox();
            dmo = new System.Windows.Forms.Label();
            dkb = new System.Windows.Forms.TabPage();
            dkc = new System.Windows.Forms.Label();
            dkd = new PowerPack.Controls.VariablePicker();
            dkz = new System.Windows.Forms.TabPage();
            dmv = new System.Windows.Forms.Label();
            dla = new System.Windows.Forms.Label();
            djk = new System.Windows.Forms.Label();
            dka = new System.Windows.Forms.TabPage();
            dro = new System.Windows.Forms.Label();
            dkq = new System.Windows.Forms.Label();
            dko = new System.Windows.Forms.ComboBox();
            dkk = new System.Windows.Forms.Label();
            dki = new System.Windows.Forms.Label();
            dkj = new System.Windows.Forms.NumericUpDown();
            dnh = new System.Windows.Forms.TabPage();
            dni = new System.Windows.Forms.Label();
            dnt = new System.Windows.Forms.TabPage();
            dqu = new System.Windows.Forms.Label();
            dqv = new System.Windows.Forms.Label();
            dpb = new System.Windows.Forms.TabPage();
            dpc = new System.Windows.Forms.RichTextBox();
            dpq = new System.Windows.Forms.TabPage();
            dsj = new System.Windows.Forms.CheckBox();
            dpr = new TelriTor.Common.UI.Controls.HttpErrorHandlingOptionsControl();
            dqz = new System.Windows.Forms.TabPage();
            dsi = new Common.UI.Controls.InfoPanel();
            drf = new System.Windows.Forms.Label();
            drh = new System.Windows.Forms.Label();
            dre = new System.Windows.Forms.Label();
            drc = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            drj = new System.Windows.Forms.TabPage();
            drn = new System.Windows.Forms.LinkLabel();
            drm = new System.Windows.Forms.Button();
            drl = new Common.UI.Controls.InfoPanel();
            drk = new System.Windows.Forms.Button();
            dlq = new System.Windows.Forms.Panel();
            dns = new System.Windows.Forms.Label();
            dls = new PowerPack.Controls.ConnectionPicker();
            dkr = new System.Windows.Forms.Label();
            dks = new System.Windows.Forms.ComboBox();
            dit = new System.Windows.Forms.Label();
            diu = new System.Windows.Forms.LinkLabel();
            div = new System.Windows.Forms.Label();
            diw = new System.Windows.Forms.ComboBox();
            dix = new System.Windows.Forms.Panel();
            djm = new System.Windows.Forms.Panel();
            dlc = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            dlb = new System.Windows.Forms.CheckBox();
            djs = new System.Windows.Forms.TabControl();
            doj = new System.Windows.Forms.TabPage();
            dpt = new System.Windows.Forms.Label();
            dpu = new System.Windows.Forms.NumericUpDown();
            dpv = new System.Windows.Forms.Label();
            dpw = new System.Windows.Forms.NumericUpDown();
            don = new System.Windows.Forms.CheckBox();
            dok = new System.Windows.Forms.Label();
            dol = new TelriTor.Common.UI.Controls.InfoPanel();
            dom = new System.Windows.Forms.ComboBox();
            doq = new System.Windows.Forms.TabPage();
            dsh = new System.Windows.Forms.CheckBox();
            doz = new System.Windows.Forms.CheckBox();
            dow = new System.Windows.Forms.TextBox();
            dox = new System.Windows.Forms.CheckBox();
            dou = new System.Windows.Forms.CheckBox();
            dov = new System.Windows.Forms.CheckBox();
            dot = new System.Windows.Forms.TextBox();
            dor = new System.Windows.Forms.CheckBox();
            dos = new System.Windows.Forms.CheckBox();
            doo = new System.Windows.Forms.TabPage();
            doy = new System.Windows.Forms.CheckBox();
            dop = new System.Windows.Forms.CheckBox();
            djt = new System.Windows.Forms.TabPage();
            dkp = new TelriTor.Common.UI.Controls.PathTextBox();
            dnj = new System.Windows.Forms.TabPage();
            dqm = new System.Windows.Forms.Label();
            dqn = new System.Windows.Forms.Label();
            dnl = new System.Windows.Forms.LinkLabel();
            dnk = new System.Windows.Forms.Label();
            dqg = new System.Windows.Forms.TabPage();
            dqk = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            dql = new System.Windows.Forms.Label();
            dqh = new System.Windows.Forms.Label();
            dqi = new System.Windows.Forms.Label();
            dke = new System.Windows.Forms.TabPage();
            dkf = new System.Windows.Forms.Label();
            dkg = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            dny = new System.Windows.Forms.TabPage();
            dpy = new System.Windows.Forms.Panel();
            dqa = new System.Windows.Forms.TextBox();
            dpz = new System.Windows.Forms.Button();
            doh = new System.Windows.Forms.CheckBox();
            dnz = new System.Windows.Forms.Label();
            dob = new System.Windows.Forms.Label();
            doc = new System.Windows.Forms.Label();
            doe = new TelriTor.Common.UI.Controls.PathTextBox();
            doa = new TelriTor.Common.UI.Controls.PathTextBox();
            doi = new TelriTor.Common.UI.Controls.PathTextBox();
            dlt = new System.Windows.Forms.TabPage();
            dso = new System.Windows.Forms.LinkLabel();
            dsl = new System.Windows.Forms.Panel();
            dsp = new System.Windows.Forms.Label();
            dsq = new System.Windows.Forms.Label();
            dsr = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            dss = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            dsn = new System.Windows.Forms.CheckBox();
            dsm = new System.Windows.Forms.CheckBox();
            dsk = new System.Windows.Forms.LinkLabel();
            dlu = new System.Windows.Forms.CheckBox();
            dju = new System.Windows.Forms.TabPage();
            drx = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            drw = new System.Windows.Forms.CheckBox();
            dnq = new System.Windows.Forms.TextBox();
            dnr = new System.Windows.Forms.Label();
            djv = new System.Windows.Forms.Label();
            djw = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            djy = new System.Windows.Forms.Label();
            djz = new System.Windows.Forms.NumericUpDown();
            dkv = new System.Windows.Forms.TabPage();
            drv = new System.Windows.Forms.CheckBox();
            dqy = new System.Windows.Forms.CheckBox();
            dpd = new System.Windows.Forms.TabPage();
            dpi = new System.Windows.Forms.Label();
            dpj = new System.Windows.Forms.Label();
            dpk = new System.Windows.Forms.ComboBox();
            dpg = new System.Windows.Forms.Label();
            dph = new System.Windows.Forms.ComboBox();
            dpe = new System.Windows.Forms.Label();
            dpf = new System.Windows.Forms.ComboBox();
            dpl = new System.Windows.Forms.TabPage();
            dpp = new System.Windows.Forms.Label();
            dpm = new System.Windows.Forms.CheckBox();
            dpn = new System.Windows.Forms.CheckBox();
            dpo = new System.Windows.Forms.CheckBox();
            drz = new System.Windows.Forms.TabPage();
            dst = new System.Windows.Forms.Button();
            dsu = new System.Windows.Forms.Button();
            dse = new System.Windows.Forms.Label();
            dsf = new System.Windows.Forms.Label();
            dsd = new System.Windows.Forms.Label();
            dsa = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            dsb = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            dsc = new System.Windows.Forms.CheckBox();
            dkx = new System.Windows.Forms.CheckBox();
            dky = new System.Windows.Forms.Panel();
            dld = new System.Windows.Forms.Panel();
            dle = new System.Windows.Forms.TabControl();
            dlf = new System.Windows.Forms.TabPage();
            dqt = new System.Windows.Forms.CheckBox();
            dqf = new System.Windows.Forms.CheckBox();
            dlj = new System.Windows.Forms.Panel();
            dlp = new System.Windows.Forms.Label();
            dlo = new TelriTor.Common.UI.Controls.PathTextBox();
            dlm = new System.Windows.Forms.Label();
            dln = new System.Windows.Forms.Label();
            dll = new System.Windows.Forms.CheckBox();
            dli = new System.Windows.Forms.CheckBox();
            dlg = new System.Windows.Forms.CheckBox();
            dlh = new System.Windows.Forms.CheckBox();
            dnu = new System.Windows.Forms.TabPage();
            dnx = new System.Windows.Forms.Label();
            dnv = new System.Windows.Forms.Label();
            dnd = new System.Windows.Forms.ComboBox();
            dnf = new System.Windows.Forms.Panel();
            dqx = new System.Windows.Forms.Button();
            dry = new System.Windows.Forms.CheckBox();
            dsg = new System.Windows.Forms.LinkLabel();
            dsv = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(dii)).BeginInit();
            // Each SuspendLayout is matched by a ResumeLayout near the end of the method.
            // Suspension counts nest, so a container performs no layout until its count returns to
            // zero, which keeps the many Location and Size assignments below from each triggering
            // a pass.
            dij.SuspendLayout();
            dil.SuspendLayout();
            dik.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(djj)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dqc)).BeginInit();
            dis.SuspendLayout();
            diy.SuspendLayout();
            diz.SuspendLayout();
            dja.SuspendLayout();
            djc.SuspendLayout();
            drr.SuspendLayout();
            dlv.SuspendLayout();
            dji.SuspendLayout();
            dlw.SuspendLayout();
            drp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dna)).BeginInit();
            dms.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dmc)).BeginInit();
            dmf.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dmk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dmh)).BeginInit();
            dmp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dmq)).BeginInit();
            dmm.SuspendLayout();
            dkb.SuspendLayout();
            dkz.SuspendLayout();
            dka.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dkj)).BeginInit();
            dnh.SuspendLayout();
            dnt.SuspendLayout();
            dpb.SuspendLayout();
            dpq.SuspendLayout();
            dqz.SuspendLayout();
            drj.SuspendLayout();
            dlq.SuspendLayout();
            dix.SuspendLayout();
            djm.SuspendLayout();
            djs.SuspendLayout();
            doj.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dpu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dpw)).BeginInit();
            doq.SuspendLayout();
            doo.SuspendLayout();
            djt.SuspendLayout();
            dnj.SuspendLayout();
            dqg.SuspendLayout();
            dke.SuspendLayout();
            dny.SuspendLayout();
            dpy.SuspendLayout();
            dlt.SuspendLayout();
            dsl.SuspendLayout();
            dju.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(djz)).BeginInit();
            dkv.SuspendLayout();
            dpd.SuspendLayout();
            dpl.SuspendLayout();
            drz.SuspendLayout();
            dky.SuspendLayout();
            dld.SuspendLayout();
            dle.SuspendLayout();
            dlf.SuspendLayout();
            dlj.SuspendLayout();
            dnu.SuspendLayout();
            dnf.SuspendLayout();
            // The page itself is suspended last and resumed last, so its docked and anchored
            // children are arranged in one pass after the whole tree is configured.
            this.SuspendLayout();
            // 
            // dhv
            // 
            dhv.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            // With a Bottom|Left anchor the button keeps its distance from the page's lower edge.
            // At the page height of 583 the button spans y 517 to 540, so that 43 px gap is
            // preserved as the page grows.
            dhv.Location = new System.Drawing.Point(5, 517);
            dhv.Name = "dhv";
            dhv.Size = new System.Drawing.Size(82, 23);
            dhv.TabIndex = 20;
            dhv.Text = "Test";
            dhv.UseVisualStyleBackColor = true;
            // dsy is also bound to dsg's LinkClicked at the end of the method through a
            // LinkLabelLinkClickedEventHandler. Both bindings compile only while dsy's second
            // parameter is typed EventArgs or object, through delegate parameter contravariance.
            dhv.Click += new System.EventHandler(dsy);
            // 
            // dhw
            // 
            dhw.AutoSize = true;
            // The label spans y 3 to 16, just above dhx at y 19, so the caption reads as the
            // heading for that combo box.
            dhw.Location = new System.Drawing.Point(4, 3);
            dhw.Name = "dhw";
            dhw.Size = new System.Drawing.Size(75, 13);
            dhw.TabIndex = 30;
            dhw.Text = "URL or Path";
            // 
            // dhx
            // 
            dhx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            dhx.FormattingEnabled = true;
            dhx.Location = new System.Drawing.Point(5, 19);
            dhx.Name = "dhx";
            dhx.Size = new System.Drawing.Size(265, 21);
            dhx.TabIndex = 29;
            din.SetToolTip(dhx, resources.GetString("dhx.ToolTip"));
            // dtb also handles dhz's LinkClicked, so it runs both for a selection change in dhx
            // and for a click on that link. It cannot rely on the sender being a ComboBox.
            dhx.SelectedIndexChanged += new System.EventHandler(dtb);
            // 
            // dhz
            // 
            dhz.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            // dhz, die, dif and diu share y 50, width 53 and a Top|Right anchor. Their x positions
            // 364, 421, 478 and 535 step by 57, which leaves a 4 px gap between neighbours, and
            // all four begin hidden.
            dhz.AutoSize = true;
            dhz.Location = new System.Drawing.Point(364, 50);
            dhz.Name = "dhz";
            dhz.Size = new System.Drawing.Size(53, 13);
            dhz.TabIndex = 35;
            dhz.TabStop = true;
            dhz.Text = "Show Text";
            dhz.Visible = false;
            // A hidden LinkLabel cannot be clicked, so dtb is reached through this link only after
            // something sets Visible to true.
            dhz.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(dtb);
            // 
            // dia
            // 
            dia.DropDownWidth = 400;
            // The picker sits at the origin of its holder panel dil. Its DropDownWidth of 400 lets
            // the open list extend 110 px beyond the 290 px control.
            dia.Location = new System.Drawing.Point(0, 0);
            dia.Name = "dia";
            dia.Size = new System.Drawing.Size(290, 24);
            dia.TabIndex = 36;
            // dte is shared with diu's LinkClicked further down, so a selection change here and a
            // click on that link enter the same method.
            dia.SelectionChanged += new System.EventHandler(dte);
            // 
            // dib
            // 
            dib.DropDownWidth = 400;
            dib.Location = new System.Drawing.Point(0, 0);
            dib.Name = "dib";
            dib.Size = new System.Drawing.Size(290, 24);
            dib.TabIndex = 37;
            // dtg also receives clicks on the dim link. Selecting a variable in dib and clicking
            // that link therefore run the same code.
            dib.SelectionChanged += new System.EventHandler(dtg);
            // 
            // dic
            // 
            dic.AutoSize = true;
            // The preview caption at y 67 sits between the row of hidden links at y 50 and the top
            // of dij at y 83.
            dic.Location = new System.Drawing.Point(2, 67);
            dic.Name = "dic";
            dic.Size = new System.Drawing.Size(44, 13);
            dic.TabIndex = 38;
            dic.Text = "Preview";
            // 
            // did
            // 
            did.Dock = System.Windows.Forms.DockStyle.Top;
            // With Dock Top inside dij this Location is recomputed by layout. did lands at y 30
            // because dik, docked first, takes the top 30 px.
            did.Location = new System.Drawing.Point(0, 30);
            did.Name = "did";
            did.Size = new System.Drawing.Size(585, 26);
            // SupportPlaceHolders is switched off on this path box, as on every other PathTextBox
            // in this method.
            did.SupportPlaceHolders = false;
            did.TabIndex = 39;
            // The literal \n sequences split the balloon tip into separate lines: one heading line
            // followed by example paths.
            din.SetToolTip(did, "Expresion or Connection that contains url or path\nSome Examples :\nhttps://some-site.example/api/myEndpoint?id=123&token=abcd\n.\\Your\\JSON\\File.json\nC:\\Folder\\JSON_Files");
            did.WaterMarkText = "";
            // dth is also bound to dnc's LinkClicked. The method therefore runs on every keystroke
            // in did as well as on a click of that link.
            did.TextChanged += new System.EventHandler(dth);
            // 
            // die
            // 
            die.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            die.AutoSize = true;
            // die sits 57 px to the right of dhz and stays hidden until shown at run time.
            die.Location = new System.Drawing.Point(421, 50);
            die.Name = "die";
            die.Size = new System.Drawing.Size(53, 13);
            die.TabIndex = 40;
            die.TabStop = true;
            die.Text = "Edit Text";
            die.Visible = false;
            // dtc is also the handler for dhy.TextChanged, so a click on this link and an edit
            // inside the syntax editor share one method.
            die.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(dtc);
            // 
            // dif
            // 
            dif.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            dif.AutoSize = true;
            // dif is the third link of the top-right row, placed at x 478.
            dif.Location = new System.Drawing.Point(478, 50);
            dif.Name = "dif";
            dif.Size = new System.Drawing.Size(53, 13);
            dif.TabIndex = 41;
            dif.TabStop = true;
            dif.Text = "Clear Text";
            dif.Visible = false;
            // dtd is shared with dkp's TextBoxValueChanged in the djt tab. The method therefore
            // runs both for this link and for edits to that path box.
            dif.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(dtd);
            // 
            // dig
            // 
            dig.AutoSize = true;
            // A separate bold 8.25-point Font object is built for this label. The same
            // construction recurs for drs, drt, drq, dqm and dqn, each with its own instance.
            dig.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            dig.Location = new System.Drawing.Point(9, 12);
            dig.Name = "dig";
            dig.Size = new System.Drawing.Size(72, 13);
            dig.TabIndex = 43;
            dig.Text = "Path to JSON";
            // 
            // dih
            // 
            dih.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            // The caption and the dii spinner to its right both anchor Bottom|Left, so they move
            // together with dhv when the page height changes.
            dih.AutoSize = true;
            dih.Location = new System.Drawing.Point(111, 523);
            dih.Name = "dih";
            dih.Size = new System.Drawing.Size(102, 13);
            dih.TabIndex = 45;
            dih.Text = "Cache Timeout (sec)";
            // 
            // dii
            // 
            dii.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            // dii keeps the default Minimum of 0, so with the maximum set below it accepts whole
            // values from 0 to 1,000,000,000.
            dii.Location = new System.Drawing.Point(219, 519);
            // decimal(int[]) reads the four ints as low, middle and high 32 bits plus a flags
            // word. {1000000000, 0, 0, 0} is positive with scale 0, and so equals 1,000,000,000.
            dii.Maximum = new decimal(new int[]{1000000000, 0, 0, 0});
            dii.Name = "dii";
            dii.Size = new System.Drawing.Size(67, 20);
            dii.TabIndex = 44;
            // 
            // dij
            // 
            dij.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            // Docking runs from the last-added child to the first. dik (30 high) docks at y 0, did
            // (26) at y 30, dil (31) at y 56, and dhy fills what remains, starting at y 87.
            dij.Controls.Add(dhy);
            dij.Controls.Add(dil);
            dij.Controls.Add(did);
            dij.Controls.Add(dik);
            // Anchored on all four sides, dij grows in both directions with the page. At the
            // design size it spans y 83 to 394.
            dij.Location = new System.Drawing.Point(5, 83);
            dij.Name = "dij";
            dij.Size = new System.Drawing.Size(585, 311);
            dij.TabIndex = 46;
            // 
            // dhy
            // 
            dhy.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dhy.Dock = System.Windows.Forms.DockStyle.Fill;
            dhy.IsReadOnly = false;
            // The editor is set to the Json language of the shared UI library.
            dhy.Language = TelriTor.Common.Language.Json;
            dhy.Location = new System.Drawing.Point(0, 87);
            dhy.MinimumSize = new System.Drawing.Size(10, 10);
            dhy.Name = "dhy";
            dhy.ShowPlaceholders = false;
            dhy.Size = new System.Drawing.Size(585, 224);
            dhy.SyntaxBoxBackColor = System.Drawing.SystemColors.Control;
            dhy.SyntaxBoxText = "";
            dhy.TabIndex = 32;
            dhy.TextEditEnabled = true;
            // The JSON editor starts hidden, so the Fill area of dij shows nothing until code
            // makes dhy visible.
            dhy.Visible = false;
            // TextChanged on the editor goes to dtc, the same target as die's link click.
            dhy.TextChanged += new System.EventHandler(dtc);
            // 
            // dil
            // 
            dil.Controls.Add(dia);
            // dil is a 31 px strip docked at the top that exists to host dia. Layout places it at
            // y 56 because dik and did are docked above it.
            dil.Dock = System.Windows.Forms.DockStyle.Top;
            dil.Location = new System.Drawing.Point(0, 56);
            dil.Name = "dil";
            dil.Size = new System.Drawing.Size(585, 31);
            dil.TabIndex = 37;
            // 
            // dik
            // 
            dik.Controls.Add(dib);
            // dik is added last to dij and is therefore docked first, which is why its Location is
            // y 0 even though the code lists it after dil.
            dik.Dock = System.Windows.Forms.DockStyle.Top;
            dik.Location = new System.Drawing.Point(0, 0);
            dik.Name = "dik";
            dik.Size = new System.Drawing.Size(585, 30);
            dik.TabIndex = 38;
            // 
            // dim
            // 
            dim.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            dim.AutoSize = true;
            // This link lies inside the djt tab's page, and its Top|Right anchor keeps it aligned
            // with the right edge of that 577 px page.
            dim.Location = new System.Drawing.Point(445, 13);
            dim.Name = "dim";
            dim.Size = new System.Drawing.Size(19, 13);
            dim.TabIndex = 47;
            dim.TabStop = true;
            dim.Text = "Edit";
            din.SetToolTip(dim, "Click to change connection or create a new");
            // A click on this link runs dtg, the same handler as dib's SelectionChanged.
            dim.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(dtg);
            // 
            // din
            // 
            din.AutomaticDelay = 500;
            din.IsBalloon = true;
            // ShowAlways lets tips appear even when the window that holds the page is not the
            // active one.
            din.ShowAlways = true;
            // Icon and title belong to the ToolTip component, not to individual controls, so every
            // tip attached through din shows the same info icon and title.
            din.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            din.ToolTipTitle = "Tooltip";
            // 
            // dip
            // 
            dip.AutoSize = true;
            dip.ForeColor = System.Drawing.Color.Maroon;
            // dip sits inside the djm panel at x 145, to the right of djl, and uses the maroon
            // colour shared by the page's emphasised captions.
            dip.Location = new System.Drawing.Point(145, 5);
            dip.Name = "dip";
            dip.Size = new System.Drawing.Size(124, 17);
            dip.TabIndex = 49;
            dip.Text = "Return single object";
            din.SetToolTip(dip, resources.GetString("dip.ToolTip"));
            dip.UseVisualStyleBackColor = true;
            // dti also receives dqb's and dnl's LinkClicked, so it has three senders of two
            // different kinds.
            dip.CheckedChanged += new System.EventHandler(dti);
            // 
            // diq
            // 
            diq.Location = new System.Drawing.Point(523, 3);
            diq.Name = "diq";
            diq.Size = new System.Drawing.Size(39, 20);
            diq.TabIndex = 50;
            // The starting value is assigned before TextChanged is wired, so constructing the page
            // does not call dtj.
            diq.Text = "100";
            din.SetToolTip(diq, resources.GetString("diq.ToolTip"));
            // dtj is also dof's LinkClicked handler, so it runs for this box's edits and for that
            // link's clicks.
            diq.TextChanged += new System.EventHandler(dtj);
            // 
            // djh
            // 
            djh.AutoSize = true;
            djh.ForeColor = System.Drawing.Color.Maroon;
            // A label shows its tooltip on hover like any other control. This one sits at (3,44)
            // directly on the page, below the URL combo box.
            djh.Location = new System.Drawing.Point(3, 44);
            djh.Name = "djh";
            djh.Size = new System.Drawing.Size(0, 13);
            djh.TabIndex = 58;
            din.SetToolTip(djh, "Eg(Optional): If this is payment webhook post best to return paid count only.\nCommon Field for counter is currentPayCount,todayPayCount < CountValue >");
            // 
            // djj
            // 
            djj.Location = new System.Drawing.Point(12, 35);
            // By the same decimal bit layout as above, {100000, 0, 0, 0} caps the spinner at
            // 100,000, with the default minimum of 0.
            djj.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            djj.Name = "djj";
            djj.Size = new System.Drawing.Size(60, 20);
            djj.TabIndex = 57;
            din.SetToolTip(djj, "Return only N objects from top. This is preety useful for debugging Web Service.");
            // 
            // djl
            // 
            djl.AutoSize = true;
            djl.ForeColor = System.Drawing.Color.Maroon;
            // djl has no CheckedChanged handler in this method, so toggling it only changes its
            // Checked state until something reads it.
            djl.Location = new System.Drawing.Point(5, 5);
            djl.Name = "djl";
            djl.Size = new System.Drawing.Size(135, 17);
            djl.TabIndex = 59;
            djl.Text = "Remove Outer Root";
            // The tooltip is a compile-time concatenation of two literals. The trailing " " is
            // appended to the long text and changes nothing visible.
            din.SetToolTip(djl, "Optional: Remove outer array/element so that only Nested document shows in result.\nFor example : remove wrapper element e.g. response/result/data/<content>.\nOR top array e.g [ { document }, ...] . \nThis is preety useful so only your actual data parsed and unwanted elements/entities are removed.\nNote: Child element parsing only happen after removing Parent elements. \nComplex REST API call involves Paging which means each request may return element array from next page.\nWhen you actually combine multiple response we get [ [ { document },... ], [ { document },... ] ...] you can Enable this option to flatten to [ { document }, ...]." +
                    " ");
            djl.UseVisualStyleBackColor = true;
            // 
            // djg
            // 
            djg.Location = new System.Drawing.Point(6, 65);
            // At 502 px wide, djg fills most of the 588 px dji panel, below the caption djf at y
            // 48.
            djg.Name = "djg";
            djg.Size = new System.Drawing.Size(502, 20);
            djg.TabIndex = 54;
            // The \n escapes in the literal become line breaks inside the balloon tip.
            din.SetToolTip(djg, "Eg:Use this like above to remove envelope element \ne.g data/roles/<element> , results/<element> , items/elements/<element>.\nYou can also use this to get element directly. \ne.g token/user (This will return only given element which may be object or array) \n\nNote:  ^ is used for wildcard match if it matches multiple outer elements. \nE.g. content^ will match element named content or contentDetails or content2  \nNote: You can use multiple path by separating with an (Eg. path1;path2): e.g content;context will match exact path content and context \n");
            djg.WaterMarkColor = System.Drawing.Color.Gray;
            djg.WaterMarkText = "Path to outer root expression separated by . (Use ; for more than one path) \ne.g response.data.<ROOT_ELEMENT>  response.result.users^.<ROOT_ELEMENT>";
            // 
            // djo
            // 
            djo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            // djo is hidden at start and sits at x 340 next to djn, which is also hidden.
            djo.Location = new System.Drawing.Point(340, 104);
            djo.Name = "djo";
            djo.Size = new System.Drawing.Size(201, 20);
            djo.TabIndex = 56;
            din.SetToolTip(djo, "Eg: specify filename only and let SSIS picks the rest");
            djo.Visible = false;
            djo.WaterMarkColor = System.Drawing.Color.Gray;
            djo.WaterMarkText = ".\\YourApp_{yyyymmdd}_{counter}.xlsx";
            // 
            // djr
            // 
            djr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            // djr is in the drr panel at y 21, below its caption djq at y 5.
            djr.Location = new System.Drawing.Point(152, 21);
            djr.Name = "djr";
            djr.Size = new System.Drawing.Size(187, 20);
            djr.TabIndex = 59;
            din.SetToolTip(djr, resources.GetString("djr.ToolTip"));
            djr.WaterMarkColor = System.Drawing.Color.Gray;
            djr.WaterMarkText = "<RootElement>.<row>";
            // 
            // dkm
            // 
            dkm.AutoSize = true;
            // dkm carries the same caption and tooltip text as dps, also on the dka tab at y 183.
            // The two are separate controls with separate Checked states.
            dkm.Location = new System.Drawing.Point(14, 85);
            dkm.Name = "dkm";
            dkm.Size = new System.Drawing.Size(453, 17);
            dkm.TabIndex = 64;
            dkm.Text = "Get Schema Dynamically for each page in case DATA TYPE differs (as defined in JSON documents).";
            din.SetToolTip(dkm, "Check this option to invetigate each row from each document to determine max SSIS size numeric/string columnns. \nIMPORTANT: If your JSON paging/pages are different this option is preety useful.\nThis is fast because it will parse the entire document until selected max rows reached.\nWhen you uncheck this option it parses 1 document/Pagefrom API and get schema (which may cause out of sync Row issue during SSIS validation.)");
            dkm.UseVisualStyleBackColor = true;
            // 
            // dkl
            // 
            dkl.AutoSize = true;
            // The caption is long, and with AutoSize the checkbox widens to fit it, so this width
            // of 644 follows from the text rather than from a layout rule.
            dkl.Location = new System.Drawing.Point(14, 40);
            dkl.Name = "dkl";
            dkl.Size = new System.Drawing.Size(644, 17);
            dkl.TabIndex = 65;
            dkl.Text = "With this option SSIS parses entire Page  and storage in memory  to determine Datatype and Max column size for  the Columns";
            din.SetToolTip(dkl, resources.GetString("dkl.ToolTip"));
            dkl.UseVisualStyleBackColor = true;
            // 
            // dkn
            // 
            dkn.AutoSize = true;
            // The caption sits at y 113 on the dka tab, next to the dko combo box at (159, 108).
            dkn.Location = new System.Drawing.Point(11, 113);
            dkn.Name = "dkn";
            dkn.Size = new System.Drawing.Size(141, 13);
            dkn.TabIndex = 67;
            dkn.Text = "Max. Records to towards SSIS";
            din.SetToolTip(dkn, "Eg: SSIS metadata is built based upon this number.\nNote : When a complex JSON contains multiple Documents stream is transposed automatically.\noption gives SSIS an oppotunity to analyze max number of rows to determine true size of string/numeric rows.");
            // 
            // dku
            // 
            dku.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            // dku lies on the dkv tab, to the right of its caption dkt, which starts at x 6.
            dku.Location = new System.Drawing.Point(160, 34);
            dku.Name = "dku";
            dku.Size = new System.Drawing.Size(189, 20);
            dku.TabIndex = 70;
            din.SetToolTip(dku, "Eg: Specify the path where the XLSX file is created");
            dku.WaterMarkColor = System.Drawing.Color.Gray;
            dku.WaterMarkText = "Root folder";
            // dux runs on every change to dku's text, including each keystroke.
            dku.TextChanged += new System.EventHandler(dux);
            // 
            // dkt
            // 
            dkt.AutoSize = true;
            // dkt carries the same tooltip text as dku, so the caption and its box give the same
            // hint.
            dkt.Location = new System.Drawing.Point(6, 37);
            dkt.Name = "dkt";
            dkt.Size = new System.Drawing.Size(98, 13);
            dkt.TabIndex = 71;
            dkt.Text = "Root folder to store";
            din.SetToolTip(dkt, "Eg: Specify the path where the XLSX file is created");
            // 
            // dkw
            // 
            dkw.AutoSize = true;
            // dkw lives in the dky strip at (2,3), next to dkx and the hidden dpa.
            dkw.Location = new System.Drawing.Point(2, 3);
            dkw.Name = "dkw";
            dkw.Size = new System.Drawing.Size(151, 17);
            dkw.TabIndex = 63;
            dkw.Text = "Write Json output to File";
            din.SetToolTip(dkw, resources.GetString("dkw.ToolTip"));
            dkw.UseVisualStyleBackColor = true;
            dkw.CheckedChanged += new System.EventHandler(duy);
            // TextChanged on a CheckBox fires when its caption changes, not when it is ticked. dva
            // is therefore reached only through caption updates, while ticking goes to duy.
            dkw.TextChanged += new System.EventHandler(dva);
            // 
            // dlr
            // 
            dlr.AutoSize = true;
            // dlr is inside dlq, the strip docked at the top of the hidden panel dis, so it is
            // seen only when dis is visible.
            dlr.Location = new System.Drawing.Point(6, 7);
            dlr.Name = "dlr";
            dlr.Size = new System.Drawing.Size(236, 17);
            dlr.TabIndex = 64;
            dlr.Text = "Download file from URL and save to disk";
            din.SetToolTip(dlr, "When checked if any row in file source contains URL then it will download file locally and save to temp folder.\nNote:URL must be HTTP protocol. Windows Temp Directory will be used to store in temp file");
            dlr.UseVisualStyleBackColor = true;
            dlr.CheckedChanged += new System.EventHandler(dwg);
            // 
            // dly
            // 
            dly.Location = new System.Drawing.Point(116, 6);
            dly.Name = "dly";
            dly.Size = new System.Drawing.Size(417, 20);
            dly.TabIndex = 56;
            din.SetToolTip(dly, "The file which must contain URL (e.g C:\\Download\\Temp)");
            dly.WaterMarkColor = System.Drawing.Color.Gray;
            // The watermark literal ends with a tab character, which is part of the shown hint
            // text.
            dly.WaterMarkText = "Dir to store files temporarily. If empty, Windows Temp Directory will be used\t";
            // dwk runs for every edit of the folder text.
            dly.TextChanged += new System.EventHandler(dwk);
            // 
            // dmx
            // 
            dmx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // At 550 px the open list is 157 px wider than the 393 px combo box, so long entries
            // are not cut off.
            dmx.DropDownWidth = 550;
            dmx.FormattingEnabled = true;
            // Index 0 is the automatic choice, and each later index maps to one caption in this
            // order. For example, SelectedIndex 4 is "1252 (Western)". dod, dko, dks and diw are
            // filled with the same six captions in the same order.
            dmx.Items.AddRange(new object[] {
            "Auto Guess",
            "Unicode (UTF-8)",
            "ASCII",
            "65001 (UTF-8)",
            "1252 (Western)",
            "1200 (Unicode)"});
            dmx.Location = new System.Drawing.Point(87, 8);
            dmx.Name = "dmx";
            dmx.Size = new System.Drawing.Size(393, 21);
            dmx.TabIndex = 59;
            din.SetToolTip(dmx, "JSON files are normally saved with UTF-8 encoding.\nUTF-8 supports upto 2 billion characters including all language characters.\nFiles saved as UTF-8 are larger in size but support every character. \nIf you see wrong characters then change this option for correct conversion.");
            // dwj runs for each selection change in dmx, including a change made from code through
            // SelectedIndex.
            dmx.SelectedIndexChanged += new System.EventHandler(dwj);
            // 
            // dnc
            // 
            dnc.AutoSize = true;
            // The link sits at x 486 on the djc tab, just past the right end of dmx (87 + 393 =
            // 480).
            dnc.Location = new System.Drawing.Point(486, 11);
            dnc.Name = "dnc";
            dnc.Size = new System.Drawing.Size(60, 13);
            dnc.TabIndex = 61;
            dnc.TabStop = true;
            dnc.Text = "Preview Text";
            din.SetToolTip(dnc, "Show JSON file content in text format");
            // dth is also did's TextChanged handler, so it must cope with both senders.
            dnc.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(dth);
            // 
            // dne
            // 
            dne.AutoSize = true;
            dne.ForeColor = System.Drawing.Color.Maroon;
            // dne is the first child added to djm, which puts it at the front of that panel's
            // z-order.
            dne.Location = new System.Drawing.Point(276, 5);
            dne.Name = "dne";
            dne.Size = new System.Drawing.Size(201, 17);
            dne.TabIndex = 65;
            dne.Text = "Add MBCS BOM to Generated Text";
            din.SetToolTip(dne, resources.GetString("dne.ToolTip"));
            dne.UseVisualStyleBackColor = true;
            // Ticking or unticking dne calls dwt.
            dne.CheckedChanged += new System.EventHandler(dwt);
            // 
            // dng
            // 
            dng.AutoSize = true;
            // dng is the only child of dnf, which is hidden, so dng is seen only once dnf is made
            // visible. It has no handler here, so its state is only read.
            dng.Location = new System.Drawing.Point(2, 3);
            dng.Name = "dng";
            dng.Size = new System.Drawing.Size(234, 17);
            dng.TabIndex = 63;
            dng.Text = "Automatically Delete Temp files on Exit";
            din.SetToolTip(dng, "By default downloaded HTTP file will be cleaned up when variable goes out of scope.\nUNCHECK this option to preserve temp files.");
            dng.UseVisualStyleBackColor = true;
            // 
            // dnp
            // 
            dnp.Location = new System.Drawing.Point(5, 22);
            // dnp and dno carry identical tooltip and watermark text. They are separate boxes, in
            // dji and drr respectively.
            dnp.Name = "dnp";
            dnp.Size = new System.Drawing.Size(165, 23);
            dnp.SupportPlaceHolders = false;
            dnp.TabIndex = 65;
            din.SetToolTip(dnp, "Change default  REST API endpoint if it is not using USERS resource ");
            dnp.WaterMarkText = "/from-file";
            // 
            // dno
            // 
            dno.Location = new System.Drawing.Point(3, 21);
            dno.Name = "dno";
            dno.Size = new System.Drawing.Size(139, 23);
            dno.SupportPlaceHolders = false;
            dno.TabIndex = 66;
            din.SetToolTip(dno, "Change default  REST API endpoint if it is not using USERS resource ");
            dno.WaterMarkText = "/from-file";
            // 
            // dnw
            // 
            dnw.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // Like dhx, this DropDownList gets no items in this method. It lives on the dnu tab of
            // dle.
            dnw.FormattingEnabled = true;
            dnw.Location = new System.Drawing.Point(14, 25);
            dnw.Name = "dnw";
            dnw.Size = new System.Drawing.Size(146, 21);
            dnw.TabIndex = 77;
            din.SetToolTip(dnw, resources.GetString("dnw.ToolTip"));
            // dwy runs when dnw's selection changes.
            dnw.SelectedIndexChanged += new System.EventHandler(dwy);
            // 
            // dod
            // 
            dod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // The same six encoding captions as dmx fill this list, so the index-to-caption
            // mapping is identical.
            dod.FormattingEnabled = true;
            dod.Items.AddRange(new object[] {
            "Auto Guess",
            "Unicode (UTF-8)",
            "ASCII",
            "65001 (UTF-8)",
            "1252 (Western)",
            "1200 (Unicode)"});
            dod.Location = new System.Drawing.Point(113, 5);
            dod.Name = "dod";
            dod.Size = new System.Drawing.Size(361, 21);
            dod.TabIndex = 63;
            din.SetToolTip(dod, resources.GetString("dod.ToolTip"));
            // dwz handles selection changes of dod on the dny tab.
            dod.SelectedIndexChanged += new System.EventHandler(dwz);
            // 
            // dog
            // 
            dog.AutoSize = true;
            // The link is on the dkv tab at (135, 12), between dkr and dks.
            dog.Location = new System.Drawing.Point(135, 12);
            dog.Name = "dog";
            dog.Size = new System.Drawing.Size(19, 13);
            dog.TabIndex = 72;
            dog.TabStop = true;
            dog.Text = "Edit";
            din.SetToolTip(dog, resources.GetString("dog.ToolTip"));
            // A click on dog goes to duf.
            dog.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(duf);
            // 
            // dpa
            // 
            dpa.AutoSize = true;
            dpa.ForeColor = System.Drawing.Color.Maroon;
            // dpa starts hidden inside dky at x 221, so with dkw and dkx beside it the strip shows
            // only two boxes at first.
            dpa.Location = new System.Drawing.Point(221, 4);
            dpa.Name = "dpa";
            dpa.Size = new System.Drawing.Size(144, 17);
            dpa.TabIndex = 65;
            dpa.Text = "Return single JSON Object";
            din.SetToolTip(dpa, resources.GetString("dpa.ToolTip"));
            dpa.UseVisualStyleBackColor = true;
            dpa.Visible = false;
            // dxg runs when dpa's Checked state changes, which can happen from code even while the
            // box is hidden.
            dpa.CheckedChanged += new System.EventHandler(dxg);
            // 
            // dps
            // 
            dps.AutoSize = true;
            // dps sits at y 183 on dka, 98 px below dkm, and carries the same caption and tooltip.
            dps.Location = new System.Drawing.Point(14, 183);
            dps.Name = "dps";
            dps.Size = new System.Drawing.Size(472, 17);
            dps.TabIndex = 69;
            dps.Text = "Get Schema Dynamically for each page in case DATA TYPE differs (as defined in JSON documents).";
            din.SetToolTip(dps, "Check this option to invetigate each row from each document to determine max SSIS size numeric/string columnns. \nIMPORTANT: If your JSON paging/pages are different this option is preety useful.\nThis is fast because it will parse the entire document until selected max rows reached.\nWhen you uncheck this option it parses 1 document/Pagefrom API and get schema (which may cause out of sync Row issue during SSIS validation.)");
            dps.UseVisualStyleBackColor = true;
            // 
            // dpx
            // 
            dpx.AutoSize = true;
            dpx.Location = new System.Drawing.Point(116, 31);
            // No LinkClicked handler is attached to dpx here, so in this method the link only
            // carries its tooltip.
            dpx.Name = "dpx";
            dpx.Size = new System.Drawing.Size(19, 13);
            dpx.TabIndex = 122;
            dpx.TabStop = true;
            dpx.Text = "Edit";
            din.SetToolTip(dpx, resources.GetString("dpx.ToolTip"));
            // 
            // dqb
            // 
            dqb.AutoSize = true;
            // dqb sits on the dnj tab next to the dqc spinner, which ends at x 311.
            dqb.Location = new System.Drawing.Point(317, 64);
            dqb.Name = "dqb";
            dqb.Size = new System.Drawing.Size(63, 13);
            dqb.TabIndex = 64;
            dqb.TabStop = true;
            dqb.Text = "Preview Text";
            din.SetToolTip(dqb, "Show XML file content in text format for modfication later otherEncoding option");
            // dti is wired here a second time, so dip, dqb and dnl all enter that one method.
            dqb.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(dti);
            // 
            // dqc
            // 
            dqc.Location = new System.Drawing.Point(266, 61);
            // Under the decimal bit layout the maximum becomes 200. Because dqc is between
            // BeginInit and EndInit, its range checks are deferred, so the order of the Maximum
            // and Value assignments does not matter here.
            dqc.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            dqc.Name = "dqc";
            dqc.Size = new System.Drawing.Size(45, 20);
            dqc.TabIndex = 63;
            din.SetToolTip(dqc, "Eg: Set 2 to read Second level of elements");
            // The initial value 5 lies inside 0..200 and is assigned while ValueChanged has no
            // handler yet, so dxk is not called during construction.
            dqc.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            dqc.ValueChanged += new System.EventHandler(dxk);
            // 
            // dqd
            // 
            dqd.AutoSize = true;
            // dqd sits at y 62 on dnj, to the left of dqc, which starts at x 266.
            dqd.Location = new System.Drawing.Point(9, 62);
            dqd.Name = "dqd";
            dqd.Size = new System.Drawing.Size(253, 17);
            dqd.TabIndex = 62;
            dqd.Text = "Limit No. of rows to return upto element level";
            din.SetToolTip(dqd, resources.GetString("dqd.ToolTip"));
            dqd.UseVisualStyleBackColor = true;
            // dxj runs when dqd is ticked or unticked.
            dqd.CheckedChanged += new System.EventHandler(dxj);
            // 
            // dqe
            // 
            dqe.Location = new System.Drawing.Point(128, 4);
            // dqe heads the drp panel at y 4, beside its caption dqs at x 6.
            dqe.Name = "dqe";
            dqe.Size = new System.Drawing.Size(191, 22);
            dqe.SupportPlaceHolders = false;
            dqe.TabIndex = 80;
            din.SetToolTip(dqe, "Xmlns namespace found automatically");
            dqe.WaterMarkText = "Auto Detect";
            // 
            // dqj
            // 
            dqj.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // dqj has no items and no handler attached in this method. It sits on the dqg tab.
            dqj.FormattingEnabled = true;
            dqj.Location = new System.Drawing.Point(9, 30);
            dqj.Name = "dqj";
            dqj.Size = new System.Drawing.Size(229, 21);
            dqj.TabIndex = 30;
            din.SetToolTip(dqj, resources.GetString("dqj.ToolTip"));
            // 
            // dqq
            // 
            dqq.Location = new System.Drawing.Point(128, 45);
            // dqq and dqo are stacked at y 45 and 71 in drp, each 190 px wide, beside the captions
            // dqr and dqp.
            dqq.Name = "dqq";
            dqq.Size = new System.Drawing.Size(190, 22);
            dqq.SupportPlaceHolders = false;
            dqq.TabIndex = 82;
            din.SetToolTip(dqq, "Eg: /<EnvelopeElement>/<Contents>  OR \n/response/data/users/* to exclude responde/data/users elements");
            dqq.WaterMarkText = ".Optional RelativePath to Elements containg content";
            // 
            // dqo
            // 
            dqo.Location = new System.Drawing.Point(128, 71);
            dqo.Name = "dqo";
            dqo.Size = new System.Drawing.Size(190, 22);
            dqo.SupportPlaceHolders = false;
            dqo.TabIndex = 84;
            din.SetToolTip(dqo, "Eg: id or UserInfo/@id for nested column (You can also use complex Xpath (Eg1: '/bookstore/book[price>35]/price' Eg2: '/bookstore/book[@id=1]/[price,title]' Eg3: '/bookstore/book<[*] except [title]' <<This will return all nodes except title node>>) ");
            dqo.WaterMarkText = ".Optional Columns mapping separated by ;  (Eg. Id;UserInfo/@userName )";
            // 
            // dqw
            // 
            dqw.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // dqw is on the dnt tab below its caption dqv, with no items added in this method.
            dqw.FormattingEnabled = true;
            dqw.Location = new System.Drawing.Point(12, 28);
            dqw.Name = "dqw";
            dqw.Size = new System.Drawing.Size(146, 21);
            dqw.TabIndex = 81;
            din.SetToolTip(dqw, resources.GetString("dqw.ToolTip"));
            // dwx runs on each selection change in dqw.
            dqw.SelectedIndexChanged += new System.EventHandler(dwx);
            // 
            // dra
            // 
            dra.AutoSize = true;
            // TabIndex 0 makes dra the first focus stop among the dqz tab's children when the user
            // tabs through them.
            dra.Location = new System.Drawing.Point(28, 38);
            dra.Name = "dra";
            dra.Size = new System.Drawing.Size(168, 17);
            dra.TabIndex = 0;
            dra.Text = "XSLT Transform to get data";
            din.SetToolTip(dra, resources.GetString("dra.ToolTip"));
            dra.UseVisualStyleBackColor = true;
            // dxw runs when dra's Checked state changes.
            dra.CheckedChanged += new System.EventHandler(dxw);
            // 
            // drb
            // 
            drb.AutoSize = true;
            drb.Location = new System.Drawing.Point(25, 65);
            // drb is the caption for drc on the same row (y 61 to 65).
            drb.Name = "drb";
            drb.Size = new System.Drawing.Size(96, 13);
            drb.TabIndex = 109;
            drb.Text = "Xslt File (.xslt/.xml)";
            din.SetToolTip(drb, resources.GetString("drb.ToolTip"));
            // 
            // drd
            // 
            drd.AutoSize = true;
            drd.Location = new System.Drawing.Point(28, 96);
            // drd has no handler in this method, so its Checked value is only read.
            drd.Name = "drd";
            drd.Size = new System.Drawing.Size(166, 17);
            drd.TabIndex = 110;
            drd.Text = "Use Named Template (XSLT)";
            din.SetToolTip(drd, "use this if your XML is already prepared by External tool and just interested in Converting it to JSON");
            drd.UseVisualStyleBackColor = true;
            // 
            // dri
            // 
            dri.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // Anchored Top|Left|Right, the box stretches with the dqz tab. Its right edge sits at
            // 138 + 427 = 565, 12 px short of the 577 px page.
            dri.Location = new System.Drawing.Point(138, 119);
            dri.Name = "dri";
            dri.Size = new System.Drawing.Size(427, 23);
            dri.SupportPlaceHolders = false;
            dri.TabIndex = 112;
            din.SetToolTip(dri, "Eg: if you use Xslt then this option will be used like ApplyTemplates. If you choose Named Template then full XML is processed and auto detect gets Templates.\n");
            dri.WaterMarkText = ".Optional Template Name";
            // TextBoxValueChanged is an event of PathTextBox, separate from the TextChanged that
            // the plain text boxes in this method use.
            dri.TextBoxValueChanged += new System.EventHandler(dxy);
            // 
            // drg
            // 
            drg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // drg lies 33 px below dri and shares its left edge and width.
            drg.Location = new System.Drawing.Point(138, 152);
            drg.Name = "drg";
            drg.Size = new System.Drawing.Size(427, 23);
            drg.SupportPlaceHolders = false;
            drg.TabIndex = 114;
            din.SetToolTip(drg, "Param1,Param2,Param3 (Separated by ,) \ne.g ./@type, \'mytype\'");
            drg.WaterMarkText = ".Param Names to Templates Separated by Commas Eg. param1,param2,param3";
            // dxz handles value changes of drg.
            drg.TextBoxValueChanged += new System.EventHandler(dxz);
            // 
            // dlz
            // 
            dlz.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // AutoEllipsis trims text that does not fit the fixed 580x40 box and ends it with
            // "...".
            dlz.AutoEllipsis = true;
            dlz.ForeColor = System.Drawing.Color.Maroon;
            dlz.Location = new System.Drawing.Point(4, 29);
            dlz.Name = "dlz";
            dlz.Size = new System.Drawing.Size(580, 40);
            dlz.TabIndex = 62;
            dlz.Text = resources.GetString("dlz.Text");
            din.SetToolTip(dlz, "Single Click to preview path\nDouble Click to Edit");
            // A double-click raises Click on the first press and then DoubleClick, so dye runs
            // before dyf whenever the user double-clicks this label.
            dlz.Click += new System.EventHandler(dye);
            dlz.DoubleClick += new System.EventHandler(dyf);
            // 
            // dof
            // 
            dof.AutoSize = true;
            // dof is on the dny tab at x 482, to the right of dod, which ends at 113 + 361 = 474.
            dof.Location = new System.Drawing.Point(482, 9);
            dof.Name = "dof";
            dof.Size = new System.Drawing.Size(60, 13);
            dof.TabIndex = 68;
            dof.TabStop = true;
            dof.Text = "Preview Text";
            // dtj runs for this link as well as for diq's text changes.
            dof.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(dtj);
            // 
            // dme
            // 
            dme.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // The list opens 350 px wide, wider than the 223 px box, so the long entries can be
            // read.
            dme.DropDownWidth = 350;
            dme.FormattingEnabled = true;
            // The three entries give SelectedIndex values 0, 1 and 2, in the order shown. Two of
            // the captions are joined from split literals at compile time.
            dme.Items.AddRange(new object[] {
            "Use Table at normal level  (Normalize Disable) (Use PREFIX_COL for 2 level col)",
            "Use Table at deep level (Normalize Disable), Your element in deep level (Use Prefix" +
                "_Colname for 2 level column) ",
            "Use Table at normal level with Normalize Enabled (Use  PREFIX_COL2_COL3 for deep l" +
                "evel)"});
            dme.Location = new System.Drawing.Point(115, 128);
            // A width floor of 184 stops the box from shrinking below that. A height of 0 sets no
            // minimum height.
            dme.MinimumSize = new System.Drawing.Size(184, 0);
            dme.Name = "dme";
            dme.Size = new System.Drawing.Size(223, 21);
            dme.TabIndex = 66;
            // dwh runs when the selected index of dme changes.
            dme.SelectedIndexChanged += new System.EventHandler(dwh);
            // 
            // dlk
            // 
            dlk.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // dlk heads the dlj panel and stretches with it through its Top|Left|Right anchor.
            dlk.Location = new System.Drawing.Point(113, 6);
            dlk.Name = "dlk";
            dlk.Size = new System.Drawing.Size(424, 26);
            dlk.SupportPlaceHolders = false;
            dlk.TabIndex = 40;
            dlk.WaterMarkText = "Optional Prefix that will be added to all column (Eg: When prefix 'abc_' is use" +
    "d then Elements c1 and c2 becomes column with name abc_c1, abc_c2)";
            // 
            // djx
            // 
            djx.AutoSize = true;
            // djx lies on the dju tab at (171, 12), right of the djz spinner, which ends at 113 +
            // 52 = 165.
            djx.ForeColor = System.Drawing.Color.Maroon;
            djx.Location = new System.Drawing.Point(171, 12);
            djx.Name = "djx";
            djx.Size = new System.Drawing.Size(269, 13);
            djx.TabIndex = 48;
            djx.Text = "(1 outer Root + 1 envelope).  Eg. items.product = 2 Levels";
            // 
            // dkh
            // 
            dkh.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // Anchored on all four sides, dkh grows in both directions with the dke tab. Its text
            // comes from resources.
            dkh.ForeColor = System.Drawing.Color.Maroon;
            dkh.Location = new System.Drawing.Point(8, 33);
            dkh.Name = "dkh";
            dkh.Size = new System.Drawing.Size(562, 34);
            dkh.TabIndex = 53;
            dkh.Text = resources.GetString("dkh.Text");
            // 
            // djd
            // 
            djd.ForeColor = System.Drawing.Color.Maroon;
            // djd is the first thing in dlv at (3,4), above dji at y 49.
            djd.Location = new System.Drawing.Point(3, 4);
            djd.Name = "djd";
            djd.Size = new System.Drawing.Size(538, 43);
            djd.TabIndex = 51;
            djd.Text = resources.GetString("djd.Text");
            // 
            // dio
            // 
            dio.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            dio.AutoSize = true;
            // dio shares the bottom-left anchor with dhv, dih and dii, so the whole bottom row
            // keeps its place when the page is resized.
            dio.ForeColor = System.Drawing.Color.Maroon;
            dio.Location = new System.Drawing.Point(295, 521);
            dio.Name = "dio";
            dio.Size = new System.Drawing.Size(314, 17);
            dio.TabIndex = 48;
            dio.Text = "Case Insensitive Match (Names,ROWS,ROW,Row will match Row )";
            dio.UseVisualStyleBackColor = true;
            // dxf runs when dio is toggled.
            dio.CheckedChanged += new System.EventHandler(dxf);
            // 
            // dir
            // 
            dir.AutoSize = true;
            // dir sits at x 483 in djm, just left of diq at x 523.
            dir.Location = new System.Drawing.Point(483, 6);
            dir.Name = "dir";
            dir.Size = new System.Drawing.Size(36, 13);
            dir.TabIndex = 51;
            dir.Text = "Levels";
            // 
            // dis
            // 
            dis.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // dlq is added after diy, so it docks first and takes the top 31 px. diy fills the
            // remaining 281 − 31 = 250 px, which is why diy's Location is y 31.
            dis.Controls.Add(diy);
            dis.Controls.Add(dlq);
            // dis (y 111 to 392) overlaps dij (y 83 to 394). Because dis is added to the page
            // before dij, it is in front of dij whenever it is shown.
            dis.Location = new System.Drawing.Point(5, 111);
            dis.Name = "dis";
            dis.Size = new System.Drawing.Size(585, 281);
            dis.TabIndex = 52;
            // dis starts hidden, so neither diy's tabs nor dlq's controls are seen until it is
            // made visible.
            dis.Visible = false;
            // 
            // diy
            // 
            diy.Controls.Add(diz);
            // Tab headers appear in Controls order, not TabIndex order. dka, with TabIndex 3, is
            // added sixth and so is the sixth tab shown.
            diy.Controls.Add(dja);
            diy.Controls.Add(djc);
            diy.Controls.Add(dkb);
            diy.Controls.Add(dkz);
            diy.Controls.Add(dka);
            diy.Controls.Add(dnh);
            diy.Controls.Add(dnt);
            diy.Controls.Add(dpb);
            diy.Controls.Add(dpq);
            diy.Controls.Add(dqz);
            diy.Controls.Add(drj);
            // diy fills dis below the dlq strip, so all twelve of its pages share the 577x224
            // area.
            diy.Dock = System.Windows.Forms.DockStyle.Fill;
            diy.Location = new System.Drawing.Point(0, 31);
            diy.Name = "diy";
            // Index 0 selects diz, the first page added.
            diy.SelectedIndex = 0;
            diy.Size = new System.Drawing.Size(585, 250);
            diy.TabIndex = 58;
            // 
            // diz
            // 
            diz.Controls.Add(dnm);
            // Padding 3 shrinks the page's client area, so the filled dnm sits at (3,3) with size
            // 571x218, which is 577 − 6 by 224 − 6.
            diz.Location = new System.Drawing.Point(4, 22);
            diz.Name = "diz";
            diz.Padding = new System.Windows.Forms.Padding(3);
            diz.Size = new System.Drawing.Size(577, 224);
            diz.TabIndex = 0;
            diz.Text = "Request Params";
            diz.UseVisualStyleBackColor = true;
            // 
            // dnm
            // 
            dnm.Dock = System.Windows.Forms.DockStyle.Fill;
            dnm.Location = new System.Drawing.Point(3, 3);
            dnm.Name = "dnm";
            dnm.RequestData = "";
            dnm.RequestMethod = "";
            dnm.Size = new System.Drawing.Size(571, 218);
            dnm.TabIndex = 0;
            // 
            // dja
            // 
            dja.Controls.Add(djb);
            // dja holds the proxy settings control as its only child.
            dja.Location = new System.Drawing.Point(4, 22);
            dja.Name = "dja";
            dja.Padding = new System.Windows.Forms.Padding(3);
            dja.Size = new System.Drawing.Size(577, 224);
            dja.TabIndex = 1;
            dja.Text = "Proxy Settings";
            dja.UseVisualStyleBackColor = true;
            // 
            // djb
            // 
            djb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            // Without a Right anchor, djb keeps its 572 px width and only its height follows the
            // page.
            djb.Location = new System.Drawing.Point(0, 1);
            djb.Name = "djb";
            djb.Size = new System.Drawing.Size(572, 214);
            djb.TabIndex = 0;
            // 
            // djc
            // 
            djc.AutoScroll = true;
            // AutoScroll adds scroll bars when children reach past the 577x224 client area. drr
            // ends at 338 + 47 = 385 and dlv at 34 + 2767 = 2801, so a vertical bar appears.
            djc.Controls.Add(drr);
            djc.Controls.Add(dnc);
            djc.Controls.Add(dmw);
            djc.Controls.Add(dmx);
            djc.Controls.Add(dlv);
            djc.Controls.Add(dlw);
            djc.Location = new System.Drawing.Point(4, 22);
            djc.Name = "djc";
            djc.Padding = new System.Windows.Forms.Padding(3);
            djc.Size = new System.Drawing.Size(577, 224);
            djc.TabIndex = 2;
            djc.Text = "Flat JSON Options";
            djc.UseVisualStyleBackColor = true;
            // 
            // drr
            // 
            drr.Controls.Add(dnn);
            // drr groups a caption and input pair on the left (dnn, dno) and another on the right
            // (djq, djr).
            drr.Controls.Add(dno);
            drr.Controls.Add(djr);
            drr.Controls.Add(djq);
            // At y 338, drr lies below the visible area of the 224 px tab and is reached only by
            // scrolling.
            drr.Location = new System.Drawing.Point(12, 338);
            drr.Name = "drr";
            drr.Size = new System.Drawing.Size(349, 47);
            drr.TabIndex = 67;
            // 
            // dnn
            // 
            dnn.AutoSize = true;
            // dnn sits above dno, which begins at x 3 and y 21.
            dnn.Location = new System.Drawing.Point(0, 5);
            dnn.Name = "dnn";
            dnn.Size = new System.Drawing.Size(115, 13);
            dnn.TabIndex = 64;
            dnn.Text = "Root Wildcard Pattern";
            // 
            // djq
            // 
            djq.AutoSize = true;
            // djq sits above djr, at x 149 and 152 respectively.
            djq.Location = new System.Drawing.Point(149, 5);
            djq.Name = "djq";
            djq.Size = new System.Drawing.Size(196, 13);
            djq.TabIndex = 60;
            djq.Text = "Root Elements to flatten & Output columns";
            // 
            // dmw
            // 
            dmw.AutoSize = true;
            // dmw is the caption to the left of dmx on the same row.
            dmw.Location = new System.Drawing.Point(9, 11);
            dmw.Name = "dmw";
            dmw.Size = new System.Drawing.Size(72, 13);
            dmw.TabIndex = 60;
            dmw.Text = "Output Table";
            // 
            // dlv
            // 
            dlv.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            // dlv is anchored Top|Bottom|Left, so its height follows the tab while its width stays
            // fixed.
            dlv.Controls.Add(dji);
            dlv.Controls.Add(djd);
            dlv.Location = new System.Drawing.Point(8, 34);
            // MinimumSize stops anchoring from shrinking dlv below 550x300.
            dlv.MinimumSize = new System.Drawing.Size(550, 300);
            dlv.Name = "dlv";
            // A height of 2767 makes dlv far taller than the tab, so its lower part is reached
            // only through djc's AutoScroll.
            dlv.Size = new System.Drawing.Size(578, 2767);
            dlv.TabIndex = 57;
            // 
            // dji
            // 
            dji.Controls.Add(dnp);
            // dji is the second child of dlv at y 49, below the resource caption djd.
            dji.Controls.Add(djp);
            dji.Controls.Add(djn);
            dji.Controls.Add(djo);
            dji.Controls.Add(dje);
            dji.Controls.Add(djf);
            dji.Controls.Add(djg);
            // dji is 588 px wide, 10 px wider than dlv, so its right strip is clipped by dlv.
            dji.Location = new System.Drawing.Point(3, 49);
            dji.Name = "dji";
            dji.Size = new System.Drawing.Size(588, 234);
            dji.TabIndex = 56;
            // 
            // djp
            // 
            djp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            djp.AutoSize = true;
            // djp fills most of dji below djg, and its text comes from resources.
            djp.ForeColor = System.Drawing.Color.Maroon;
            djp.Location = new System.Drawing.Point(5, 89);
            djp.Name = "djp";
            djp.Size = new System.Drawing.Size(579, 104);
            djp.TabIndex = 58;
            djp.Text = resources.GetString("djp.Text");
            // dyg runs on a double-click of djp. No single-click handler is attached.
            djp.DoubleClick += new System.EventHandler(dyg);
            // 
            // djn
            // 
            djn.AutoSize = true;
            // djn starts hidden next to djo, which is also hidden.
            djn.Location = new System.Drawing.Point(337, 88);
            djn.Name = "djn";
            djn.Size = new System.Drawing.Size(204, 13);
            djn.TabIndex = 57;
            djn.Text = "Determine columns from first n rows";
            djn.Visible = false;
            // 
            // dje
            // 
            dje.AutoSize = true;
            // dje labels the top row of dji, at y 5.
            dje.Location = new System.Drawing.Point(3, 5);
            dje.Name = "dje";
            dje.Size = new System.Drawing.Size(141, 13);
            dje.TabIndex = 53;
            dje.Text = "Root Element to Parentheses";
            // 
            // djf
            // 
            djf.AutoSize = true;
            // djf captions djg, which is 17 px lower at y 65.
            djf.Location = new System.Drawing.Point(3, 48);
            djf.Name = "djf";
            djf.Size = new System.Drawing.Size(334, 13);
            djf.TabIndex = 55;
            djf.Text = "Nested Elements to Parse (Separate by Semi-Colon) <ChildNode1;ChildNode2>";
            // 
            // dlw
            // 
            dlw.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // dlw collects the file-related rows. Its Controls order sets z-order, so drs, added
            // first, is frontmost among its children.
            dlw.Controls.Add(drs);
            dlw.Controls.Add(drp);
            dlw.Controls.Add(dly);
            dlw.Controls.Add(dna);
            dlw.Controls.Add(dnb);
            dlw.Controls.Add(dmy);
            dlw.Controls.Add(dmz);
            dlw.Controls.Add(dms);
            dlw.Controls.Add(dmi);
            dlw.Controls.Add(dmd);
            dlw.Controls.Add(dme);
            dlw.Controls.Add(dma);
            dlw.Controls.Add(dmb);
            dlw.Controls.Add(dmc);
            dlw.Controls.Add(dlz);
            dlw.Controls.Add(dlx);
            dlw.Controls.Add(dmf);
            dlw.Controls.Add(dmp);
            dlw.Controls.Add(dmm);
            // dlw (origin 7,34) overlaps dlv (8,34). dlv is added to djc before dlw, so dlv is in
            // front wherever both are visible.
            dlw.Location = new System.Drawing.Point(7, 34);
            // The same 550x300 floor as dlv applies, which stops the Top|Left|Right anchor from
            // narrowing dlw below 550 px.
            dlw.MinimumSize = new System.Drawing.Size(550, 300);
            dlw.Name = "dlw";
            // dlw is 712 px wide, wider than the 577 px tab, which adds a horizontal scroll bar
            // through djc's AutoScroll.
            dlw.Size = new System.Drawing.Size(712, 357);
            dlw.TabIndex = 58;
            // 
            // drs
            // 
            drs.AutoSize = true;
            // drs is a bold caption at y 161 that sits just above the drp panel at y 185.
            drs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            drs.Location = new System.Drawing.Point(30, 161);
            drs.Name = "drs";
            drs.Size = new System.Drawing.Size(41, 13);
            drs.TabIndex = 86;
            drs.Text = "OUTPUT";
            // 
            // drp
            // 
            drp.Controls.Add(dru);
            // drp gathers the namespace, root and nested-element boxes on the left with an info
            // panel on the right.
            drp.Controls.Add(drt);
            drp.Controls.Add(drq);
            drp.Controls.Add(dqs);
            drp.Controls.Add(dqe);
            drp.Controls.Add(dqo);
            drp.Controls.Add(dqr);
            drp.Controls.Add(dqp);
            drp.Controls.Add(dqq);
            // drp spans y 185 to 300 in dlw, inside dlw's 357 px height.
            drp.Location = new System.Drawing.Point(3, 185);
            drp.Name = "drp";
            drp.Size = new System.Drawing.Size(541, 115);
            drp.TabIndex = 85;
            // 
            // dru
            // 
            dru.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            // dru sits at x 328 and is 205 px wide, so it ends at 533, inside drp's 541 px width.
            dru.EnableLite3DStyle = true;
            // dru uses its own 9-point font, separate from the 8.25-point fonts used elsewhere in
            // the method.
            dru.Font = new System.Drawing.Font("Mangal", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            dru.ImageKey = "";
            dru.Location = new System.Drawing.Point(328, 3);
            // The panel's message is loaded from resources under the key "dru.Message".
            dru.Message = resources.GetString("dru.Message");
            dru.MessageBackColor = System.Drawing.Color.LightGoldenrodYellow;
            dru.MessageForeColor = System.Drawing.Color.Maroon;
            dru.Name = "dru";
            dru.ReadMoreLink = "";
            dru.Size = new System.Drawing.Size(205, 105);
            dru.TabIndex = 87;
            // 
            // drt
            // 
            drt.AutoSize = true;
            // drt and drq are bold captions in drp at y 97 and y 29, each with the same text.
            drt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            drt.Location = new System.Drawing.Point(27, 97);
            drt.Name = "drt";
            drt.Size = new System.Drawing.Size(41, 13);
            drt.TabIndex = 86;
            drt.Text = "OUTPUT";
            // 
            // drq
            // 
            drq.AutoSize = true;
            drq.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            drq.Location = new System.Drawing.Point(27, 29);
            drq.Name = "drq";
            drq.Size = new System.Drawing.Size(41, 13);
            drq.TabIndex = 85;
            drq.Text = "OUTPUT";
            // 
            // dqs
            // 
            dqs.AutoSize = true;
            // dqs, dqr and dqp form the left column of captions in drp at y 8, 49 and 75, matching
            // the rows of dqe, dqq and dqo.
            dqs.Location = new System.Drawing.Point(6, 8);
            dqs.Name = "dqs";
            dqs.Size = new System.Drawing.Size(114, 13);
            dqs.TabIndex = 79;
            dqs.Text = "Root Namespace (xmlns)";
            // 
            // dqr
            // 
            dqr.AutoSize = true;
            dqr.Location = new System.Drawing.Point(6, 49);
            dqr.Name = "dqr";
            dqr.Size = new System.Drawing.Size(111, 13);
            dqr.TabIndex = 81;
            dqr.Text = "Root element (X-Path)";
            // 
            // dqp
            // 
            dqp.AutoSize = true;
            dqp.Location = new System.Drawing.Point(6, 75);
            dqp.Name = "dqp";
            dqp.Size = new System.Drawing.Size(112, 13);
            dqp.TabIndex = 83;
            dqp.Text = "Nested elements (X-Path)";
            // 
            // dna
            // 
            dna.Location = new System.Drawing.Point(115, 75);
            // Maximum is +1,000,000,000 by the decimal bit layout.
            dna.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            // The flags word -2147483648 sets only bit 31, the sign bit, with scale 0, so Minimum
            // is −1,000,000,000. dna's range is therefore symmetric around 0.
            dna.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            dna.Name = "dna";
            dna.Size = new System.Drawing.Size(59, 20);
            dna.TabIndex = 78;
            // 
            // dnb
            // 
            dnb.AutoSize = true;
            // dnb is the caption at x 4 for dna, which starts at x 115.
            dnb.Location = new System.Drawing.Point(4, 77);
            dnb.Name = "dnb";
            dnb.Size = new System.Drawing.Size(72, 13);
            dnb.TabIndex = 77;
            dnb.Text = "Begin after (N)";
            // 
            // dmy
            // 
            dmy.AutoSize = true;
            // dmy sits between dna (ending at 174) and dmz (starting at 293).
            dmy.Location = new System.Drawing.Point(182, 77);
            dmy.Name = "dmy";
            dmy.Size = new System.Drawing.Size(100, 13);
            dmy.TabIndex = 76;
            dmy.Text = "or use RowMarker";
            // 
            // dmz
            // 
            dmz.DropDownWidth = 400;
            // dmz ends at x 293 + 240 = 533, matching the right end of dly above it.
            dmz.Location = new System.Drawing.Point(293, 73);
            dmz.Name = "dmz";
            dmz.Size = new System.Drawing.Size(240, 24);
            dmz.TabIndex = 75;
            // 
            // dms
            // 
            dms.Controls.Add(dmt);
            // Radio buttons in the same container exclude each other, so putting dmt and dmu
            // inside dms lets exactly one of this pair be checked without affecting radios
            // elsewhere.
            dms.Controls.Add(dmu);
            // dms starts at x 407, right of dmi, and is only 19 px tall.
            dms.Location = new System.Drawing.Point(407, 128);
            dms.Name = "dms";
            dms.Size = new System.Drawing.Size(119, 19);
            dms.TabIndex = 74;
            // 
            // dmt
            // 
            dmt.AutoSize = true;
            // Neither radio is checked here, so both start unchecked until a value is assigned.
            dmt.Location = new System.Drawing.Point(56, 1);
            dmt.Name = "dmt";
            dmt.Size = new System.Drawing.Size(50, 17);
            dmt.TabIndex = 1;
            dmt.TabStop = true;
            dmt.Text = "NO IS";
            dmt.UseVisualStyleBackColor = true;
            // 
            // dmu
            // 
            dmu.AutoSize = true;
            // TabIndex 0 and x 6 make dmu the first, leftmost radio. dmt follows at x 56.
            dmu.Location = new System.Drawing.Point(6, 1);
            dmu.Name = "dmu";
            dmu.Size = new System.Drawing.Size(47, 17);
            dmu.TabIndex = 0;
            dmu.TabStop = true;
            dmu.Text = "IS IN";
            dmu.UseVisualStyleBackColor = true;
            // 
            // dmi
            // 
            dmi.AutoSize = true;
            dmi.ForeColor = System.Drawing.Color.Maroon;
            // dmi at x 344 sits between dme's right edge (115 + 223 = 338) and dms at x 407.
            dmi.Location = new System.Drawing.Point(344, 131);
            dmi.Name = "dmi";
            dmi.Size = new System.Drawing.Size(63, 13);
            dmi.TabIndex = 69;
            dmi.Text = "(Exceptions)";
            // 
            // dmd
            // 
            dmd.AutoSize = true;
            // dmd captions dme on the row at y 128 to 131.
            dmd.Location = new System.Drawing.Point(4, 131);
            dmd.Name = "dmd";
            dmd.Size = new System.Drawing.Size(107, 13);
            dmd.TabIndex = 67;
            dmd.Text = "From file where (RPN)";
            // 
            // dma
            // 
            dma.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // dma stretches with dlw through its Top|Left|Right anchor, and its text is joined
            // from two literals at compile time.
            dma.AutoSize = true;
            dma.ForeColor = System.Drawing.Color.Maroon;
            dma.Location = new System.Drawing.Point(195, 107);
            dma.Name = "dma";
            dma.Size = new System.Drawing.Size(418, 13);
            dma.TabIndex = 65;
            dma.Text = "Begin reading JSON beyond N-th rows e.g. (Skip header/title/summary ro" +
    "ws) (Works only for plain JSON File)";
            // 
            // dmb
            // 
            dmb.AutoSize = true;
            // dmb is the caption for dmc, on the row at y 103 to 107.
            dmb.Location = new System.Drawing.Point(4, 107);
            dmb.Name = "dmb";
            dmb.Size = new System.Drawing.Size(98, 13);
            dmb.TabIndex = 64;
            dmb.Text = "Begin building after";
            // 
            // dmc
            // 
            dmc.Location = new System.Drawing.Point(115, 103);
            // dmc accepts 0..1,000,000,000, with the default minimum.
            dmc.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            dmc.Name = "dmc";
            dmc.Size = new System.Drawing.Size(74, 20);
            dmc.TabIndex = 63;
            // 
            // dlx
            // 
            dlx.AutoSize = true;
            // dlx sits at the top of dlw at (4,9), to the left of dly.
            dlx.Location = new System.Drawing.Point(4, 9);
            dlx.Name = "dlx";
            dlx.Size = new System.Drawing.Size(104, 13);
            dlx.TabIndex = 57;
            dlx.Text = ":Column Name Prefix";
            // 
            // dmf
            // 
            dmf.Controls.Add(dml);
            // dmf, dmp and dmm occupy nearly the same 324x30 rectangle at y 152 in dlw. dmf is
            // added first and is therefore frontmost while all three are visible.
            dmf.Controls.Add(dmj);
            dmf.Controls.Add(dmk);
            dmf.Controls.Add(dmg);
            dmf.Controls.Add(dmh);
            // dmp starts at x 109 and the other two at x 108, so the three overlap except for a 1
            // px column.
            dmf.Location = new System.Drawing.Point(108, 152);
            dmf.Name = "dmf";
            dmf.Size = new System.Drawing.Size(324, 30);
            dmf.TabIndex = 68;
            // 
            // dml
            // 
            dml.AutoSize = true;
            // dml, at x 288, follows dmk, which ends at 228 + 54 = 282.
            dml.Location = new System.Drawing.Point(288, 9);
            dml.Name = "dml";
            dml.Size = new System.Drawing.Size(33, 13);
            dml.TabIndex = 69;
            dml.Text = "(Sec)";
            // 
            // dmj
            // 
            dmj.AutoSize = true;
            // dmj sits between dmh (ending at 191) and dmk (starting at 228).
            dmj.Location = new System.Drawing.Point(195, 9);
            dmj.Name = "dmj";
            dmj.Size = new System.Drawing.Size(25, 13);
            dmj.TabIndex = 68;
            dmj.Text = "Skip";
            // 
            // dmk
            // 
            dmk.Location = new System.Drawing.Point(228, 5);
            // dmk ranges over 0..1,000,000,000.
            dmk.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            dmk.Name = "dmk";
            dmk.Size = new System.Drawing.Size(54, 20);
            dmk.TabIndex = 67;
            // 
            // dmg
            // 
            dmg.AutoSize = true;
            // dmg is the caption for dmh on the same row of dmf.
            dmg.Location = new System.Drawing.Point(4, 9);
            dmg.Name = "dmg";
            dmg.Size = new System.Drawing.Size(130, 13);
            dmg.TabIndex = 66;
            dmg.Text = "File was modifed (After N sec)";
            // 
            // dmh
            // 
            dmh.Location = new System.Drawing.Point(141, 5);
            // dmh ranges over 0..1,000,000,000.
            dmh.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            dmh.Name = "dmh";
            dmh.Size = new System.Drawing.Size(50, 20);
            dmh.TabIndex = 65;
            // 
            // dmp
            // 
            dmp.Controls.Add(dmq);
            // dmp holds only a caption and a spinner.
            dmp.Controls.Add(dmr);
            dmp.Location = new System.Drawing.Point(109, 152);
            dmp.Name = "dmp";
            dmp.Size = new System.Drawing.Size(324, 30);
            dmp.TabIndex = 73;
            // 
            // dmq
            // 
            dmq.Location = new System.Drawing.Point(160, 5);
            // dmq is capped at 1000, with a minimum of 0.
            dmq.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            dmq.Name = "dmq";
            dmq.Size = new System.Drawing.Size(54, 20);
            dmq.TabIndex = 67;
            // 
            // dmr
            // 
            dmr.AutoSize = true;
            // dmr, 157 px wide from x 4, ends at 161, just where dmq begins.
            dmr.Location = new System.Drawing.Point(4, 9);
            dmr.Name = "dmr";
            dmr.Size = new System.Drawing.Size(157, 13);
            dmr.TabIndex = 66;
            dmr.Text = "Splits directory files for concurrency";
            // 
            // dmm
            // 
            dmm.Controls.Add(dmn);
            // dmm holds only a caption and one watermark box.
            dmm.Controls.Add(dmo);
            dmm.Location = new System.Drawing.Point(108, 152);
            dmm.Name = "dmm";
            dmm.Size = new System.Drawing.Size(324, 30);
            dmm.TabIndex = 72;
            // 
            // dmn
            // 
            dmn.Location = new System.Drawing.Point(178, 5);
            // dmn starts at x 178, right of dmo, which ends at 4 + 168 = 172.
            dmn.Name = "dmn";
            dmn.Size = new System.Drawing.Size(135, 20);
            dmn.TabIndex = 67;
            dmn.WaterMarkColor = System.Drawing.Color.Gray;
            // The watermark is only a grey hint shown while dmn is empty and does not become the
            // box's Text.
            dmn.WaterMarkText = "{m}_{yyyy}_{mm}_{counter}.json";
            // 
            // dmo
            // 
            dmo.AutoSize = true;
            // dmo is dmn's caption inside dmm.
            dmo.Location = new System.Drawing.Point(4, 9);
            dmo.Name = "dmo";
            dmo.Size = new System.Drawing.Size(168, 13);
            dmo.TabIndex = 66;
            dmo.Text = "naming pattern for splitted parts";
            // 
            // dkb
            // 
            dkb.Controls.Add(dkc);
            // dkb holds a resource caption and a variable picker below it.
            dkb.Controls.Add(dkd);
            dkb.Location = new System.Drawing.Point(4, 22);
            dkb.Name = "dkb";
            dkb.Padding = new System.Windows.Forms.Padding(3);
            dkb.Size = new System.Drawing.Size(577, 224);
            dkb.TabIndex = 4;
            dkb.Text = "Query Runner";
            dkb.UseVisualStyleBackColor = true;
            // 
            // dkc
            // 
            dkc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // The colour is built from red 255, green 255, blue 192, a pale yellow that sets this
            // caption apart.
            dkc.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dkc.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dkc.Location = new System.Drawing.Point(10, 8);
            dkc.Name = "dkc";
            // Padding 3 together with the 3D border keeps the resource text from touching dkc's
            // frame.
            dkc.Padding = new System.Windows.Forms.Padding(3);
            dkc.Size = new System.Drawing.Size(555, 93);
            dkc.TabIndex = 42;
            dkc.Text = resources.GetString("dkc.Text");
            // 
            // dkd
            // 
            dkd.DropDownWidth = 400;
            // dkd sits 7 px below dkc, whose bottom edge is at 8 + 93 = 101.
            dkd.Location = new System.Drawing.Point(10, 108);
            dkd.Name = "dkd";
            dkd.Size = new System.Drawing.Size(283, 24);
            dkd.TabIndex = 41;
            // 
            // dkz
            // 
            dkz.Controls.Add(dmv);
            // dkz shows djj between its caption djk above and dmv to the right.
            dkz.Controls.Add(dla);
            dkz.Controls.Add(djj);
            dkz.Controls.Add(djk);
            dkz.Location = new System.Drawing.Point(4, 22);
            dkz.Name = "dkz";
            dkz.Padding = new System.Windows.Forms.Padding(3);
            dkz.Size = new System.Drawing.Size(577, 224);
            dkz.TabIndex = 5;
            dkz.Text = "Performance Tips";
            dkz.UseVisualStyleBackColor = true;
            // 
            // dmv
            // 
            dmv.AutoSize = true;
            // dmv starts at x 81, just right of djj, which ends at 12 + 60 = 72.
            dmv.Location = new System.Drawing.Point(81, 41);
            dmv.Name = "dmv";
            dmv.Size = new System.Drawing.Size(274, 13);
            dmv.TabIndex = 59;
            dmv.Text = "(Use 5-10 on Files or DBs that support pagination). :  Rows per Page";
            // 
            // dla
            // 
            dla.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            dla.ForeColor = System.Drawing.Color.Maroon;
            // dla stretches with the page through its Top|Left|Right anchor.
            dla.Location = new System.Drawing.Point(11, 64);
            dla.Name = "dla";
            dla.Size = new System.Drawing.Size(554, 43);
            dla.TabIndex = 58;
            dla.Text = "";
            // 
            // djk
            // 
            djk.AutoSize = true;
            // djk heads the dkz tab at y 19, above djj.
            djk.Location = new System.Drawing.Point(11, 19);
            djk.Name = "djk";
            djk.Size = new System.Drawing.Size(452, 13);
            djk.TabIndex = 56;
            djk.Text = "Optimize pagination, performance, max row size parameter. Example :  Size =";
            // 
            // dka
            // 
            dka.Controls.Add(dsv);
            // dka's children overlap vertically in places. dsv, added first, is frontmost where
            // bounds overlap.
            dka.Controls.Add(dro);
            dka.Controls.Add(dps);
            dka.Controls.Add(dkq);
            dka.Controls.Add(dkn);
            dka.Controls.Add(dko);
            dka.Controls.Add(dkl);
            dka.Controls.Add(dkm);
            dka.Controls.Add(dkk);
            dka.Controls.Add(dki);
            dka.Controls.Add(dkj);
            dka.Location = new System.Drawing.Point(4, 22);
            dka.Name = "dka";
            dka.Padding = new System.Windows.Forms.Padding(3);
            dka.Size = new System.Drawing.Size(577, 224);
            dka.TabIndex = 3;
            // dka has TabIndex 3 but is the sixth page in diy's Controls, and that Controls
            // position decides where its tab header appears.
            dka.Text = "SSIS Output Columns";
            dka.UseVisualStyleBackColor = true;
            // 
            // dro
            // 
            dro.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            dro.ForeColor = System.Drawing.Color.Maroon;
            // dro spans y 135 to 184, which overlaps dps at y 183 by 1 px.
            dro.Location = new System.Drawing.Point(11, 135);
            dro.Name = "dro";
            dro.Size = new System.Drawing.Size(556, 49);
            dro.TabIndex = 77;
            dro.Text = resources.GetString("dro.Text");
            // 
            // dkq
            // 
            dkq.AutoSize = true;
            dkq.ForeColor = System.Drawing.Color.Maroon;
            dkq.Location = new System.Drawing.Point(11, 59);
            dkq.Name = "dkq";
            dkq.Size = new System.Drawing.Size(391, 13);
            dkq.TabIndex = 68;
            // The \r\n inside the literal breaks the caption into two lines.
            dkq.Text = "Inorder to improve performance do not touch following. \r\nDefault settings are OK";
            // 
            // dko
            // 
            dko.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // The same six encoding captions fill dko, so index 0 is again "Auto Guess".
            dko.FormattingEnabled = true;
            dko.Items.AddRange(new object[] {
            "Auto Guess",
            "Unicode (UTF-8)",
            "ASCII",
            "65001 (UTF-8)",
            "1252 (Western)",
            "1200 (Unicode)"});
            dko.Location = new System.Drawing.Point(159, 108);
            dko.Name = "dko";
            dko.Size = new System.Drawing.Size(212, 21);
            dko.TabIndex = 66;
            // dxh runs when the selection in dko changes.
            dko.SelectedIndexChanged += new System.EventHandler(dxh);
            // 
            // dkk
            // 
            dkk.AutoSize = true;
            dkk.ForeColor = System.Drawing.Color.Maroon;
            // dkk sits at x 223, right of dkj, which ends at 138 + 80 = 218.
            dkk.Location = new System.Drawing.Point(223, 15);
            dkk.Name = "dkk";
            dkk.Size = new System.Drawing.Size(187, 13);
            dkk.TabIndex = 63;
            dkk.Text = "(Warning: This may slow down by 5-10%)";
            // 
            // dki
            // 
            dki.AutoSize = true;
            // dki is the caption for dkj on the row at y 11 to 15.
            dki.Location = new System.Drawing.Point(11, 15);
            dki.Name = "dki";
            dki.Size = new System.Drawing.Size(116, 13);
            dki.TabIndex = 62;
            dki.Text = "Max. Row String Length";
            // 
            // dkj
            // 
            dkj.Location = new System.Drawing.Point(138, 11);
            // dkj accepts values up to 1,000,000,000.
            dkj.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            dkj.Name = "dkj";
            dkj.Size = new System.Drawing.Size(80, 20);
            dkj.TabIndex = 61;
            // 
            // dnh
            // 
            dnh.Controls.Add(dni);
            // dnh has a single docked label filling its top.
            dnh.Location = new System.Drawing.Point(4, 22);
            dnh.Name = "dnh";
            dnh.Padding = new System.Windows.Forms.Padding(3);
            dnh.Size = new System.Drawing.Size(577, 224);
            dnh.TabIndex = 6;
            dnh.Text = "Limitations";
            dnh.UseVisualStyleBackColor = true;
            // 
            // dni
            // 
            dni.Dock = System.Windows.Forms.DockStyle.Top;
            // Dock Top with Padding 5 places dni across the page's full width at y 3, with its
            // text inset 5 px from each edge.
            dni.ForeColor = System.Drawing.Color.Maroon;
            dni.Location = new System.Drawing.Point(3, 3);
            dni.Name = "dni";
            dni.Padding = new System.Windows.Forms.Padding(5);
            dni.Size = new System.Drawing.Size(571, 148);
            dni.TabIndex = 84;
            dni.Text = resources.GetString("dni.Text");
            // 
            // dnt
            // 
            dnt.Controls.Add(dqu);
            // dnt holds two captions and the dqw combo box.
            dnt.Controls.Add(dqv);
            dnt.Controls.Add(dqw);
            dnt.Location = new System.Drawing.Point(4, 22);
            dnt.Name = "dnt";
            dnt.Padding = new System.Windows.Forms.Padding(3);
            dnt.Size = new System.Drawing.Size(577, 224);
            dnt.TabIndex = 7;
            dnt.Text = "Multiple Docs";
            dnt.UseVisualStyleBackColor = true;
            // TabPage.Click is raised for clicks on the page's own surface, not on its tab header,
            // so dxl runs only for clicks on empty parts of the page.
            dnt.Click += new System.EventHandler(dxl);
            // 
            // dqu
            // 
            dqu.ForeColor = System.Drawing.Color.Maroon;
            // dqu is a fixed-size maroon caption at y 55, below dqw.
            dqu.Location = new System.Drawing.Point(11, 55);
            dqu.Name = "dqu";
            dqu.Size = new System.Drawing.Size(552, 65);
            dqu.TabIndex = 83;
            dqu.Text = resources.GetString("dqu.Text");
            // 
            // dqv
            // 
            dqv.AutoSize = true;
            // dqv heads the tab at y 12.
            dqv.Location = new System.Drawing.Point(11, 12);
            dqv.Name = "dqv";
            dqv.Size = new System.Drawing.Size(124, 13);
            dqv.TabIndex = 82;
            dqv.Text = "Stream to Destination";
            // 
            // dpb
            // 
            dpb.Controls.Add(dpc);
            // dpb holds only the read-only rich text box.
            dpb.Location = new System.Drawing.Point(4, 22);
            dpb.Name = "dpb";
            dpb.Padding = new System.Windows.Forms.Padding(3);
            dpb.Size = new System.Drawing.Size(577, 224);
            dpb.TabIndex = 8;
            dpb.Text = "Generated Metadata";
            dpb.UseVisualStyleBackColor = true;
            // 
            // dpc
            // 
            dpc.Dock = System.Windows.Forms.DockStyle.Fill;
            // dpc fills the padded client area, 571x218.
            dpc.Location = new System.Drawing.Point(3, 3);
            dpc.Name = "dpc";
            // ReadOnly blocks editing by the user, but the text can still be replaced from code.
            dpc.ReadOnly = true;
            dpc.Size = new System.Drawing.Size(571, 218);
            dpc.TabIndex = 0;
            dpc.Text = resources.GetString("dpc.Text");
            // 
            // dpq
            // 
            dpq.Controls.Add(dsj);
            // dsj is added before dpr, so it stays in front of the Fill-docked dpr and remains
            // visible over it.
            dpq.Controls.Add(dpr);
            dpq.Location = new System.Drawing.Point(4, 22);
            dpq.Name = "dpq";
            dpq.Padding = new System.Windows.Forms.Padding(3);
            dpq.Size = new System.Drawing.Size(577, 224);
            dpq.TabIndex = 9;
            dpq.Text = "Error Handling";
            dpq.UseVisualStyleBackColor = true;
            // 
            // dsj
            // 
            dsj.AutoSize = true;
            // dsj is placed at (197,12) inside dpq, over the top area of dpr.
            dsj.Location = new System.Drawing.Point(197, 12);
            dsj.Name = "dsj";
            dsj.Size = new System.Drawing.Size(327, 17);
            dsj.TabIndex = 2;
            dsj.Text = "Do not Consider HTTP errors. Expect 200 OK response only";
            dsj.UseVisualStyleBackColor = true;
            // dyd runs when dsj is toggled.
            dsj.CheckedChanged += new System.EventHandler(dyd);
            // 
            // dpr
            // 
            dpr.Dock = System.Windows.Forms.DockStyle.Fill;
            // dpr fills the padded client area of dpq, 571x218.
            dpr.Location = new System.Drawing.Point(3, 3);
            dpr.Name = "dpr";
            dpr.Size = new System.Drawing.Size(571, 218);
            dpr.TabIndex = 1;
            // 
            // dqz
            // 
            dqz.Controls.Add(dsi);
            // dsi is added first and so is frontmost, and with Dock Bottom it takes the lower
            // strip of the tab.
            dqz.Controls.Add(drf);
            dqz.Controls.Add(drg);
            dqz.Controls.Add(drh);
            dqz.Controls.Add(dri);
            dqz.Controls.Add(dre);
            dqz.Controls.Add(drd);
            dqz.Controls.Add(drb);
            dqz.Controls.Add(drc);
            dqz.Controls.Add(dra);
            dqz.Location = new System.Drawing.Point(4, 22);
            dqz.Name = "dqz";
            dqz.Padding = new System.Windows.Forms.Padding(3);
            dqz.Size = new System.Drawing.Size(577, 224);
            dqz.TabIndex = 10;
            dqz.Text = "XSLT Options";
            dqz.UseVisualStyleBackColor = true;
            // 
            // dsi
            // 
            dsi.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            // Dock Bottom pins dsi to the foot of dqz. The page is 224 high with Padding 3, so the
            // client area ends at 221 and 221 − 36 = 185 gives the y shown below.
            dsi.Dock = System.Windows.Forms.DockStyle.Bottom;
            dsi.EnableLite3DStyle = true;
            dsi.ImageKey = "";
            dsi.Location = new System.Drawing.Point(3, 185);
            // The info panel's message comes from resources under "dsi.Message".
            dsi.Message = resources.GetString("dsi.Message");
            dsi.MessageBackColor = System.Drawing.Color.LightGoldenrodYellow;
            dsi.MessageForeColor = System.Drawing.Color.Maroon;
            dsi.Name = "dsi";
            dsi.ReadMoreLink = "";
            dsi.Size = new System.Drawing.Size(571, 36);
            dsi.TabIndex = 116;
            // 
            // drf
            // 
            drf.AutoSize = true;
            // drf is the caption for drg, on the row at y 152 to 156.
            drf.Location = new System.Drawing.Point(25, 156);
            drf.Name = "drf";
            drf.Size = new System.Drawing.Size(84, 13);
            drf.TabIndex = 115;
            drf.Text = "Params to pass :";
            // 
            // drh
            // 
            drh.AutoSize = true;
            // drh is the caption for dri, on the row at y 119 to 123.
            drh.Location = new System.Drawing.Point(25, 123);
            drh.Name = "drh";
            drh.Size = new System.Drawing.Size(81, 13);
            drh.TabIndex = 113;
            drh.Text = "Template Name";
            // 
            // dre
            // 
            dre.AutoSize = true;
            dre.ForeColor = System.Drawing.Color.Maroon;
            // dre heads the dqz tab in maroon at y 10.
            dre.Location = new System.Drawing.Point(28, 10);
            dre.Name = "dre";
            dre.Size = new System.Drawing.Size(215, 13);
            dre.TabIndex = 111;
            dre.Text = "When Xslt Option is Selected for faster unique data";
            // 
            // drc
            // 
            drc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // drc is 20 px tall and stretches with the page, like dri and drg below it.
            drc.Location = new System.Drawing.Point(138, 61);
            drc.Name = "drc";
            drc.Size = new System.Drawing.Size(427, 20);
            drc.TabIndex = 1;
            drc.WaterMarkColor = System.Drawing.SystemColors.GrayText;
            drc.WaterMarkText = "e.g. C:\\Path\\to\\file.xlst or xsl:stylesheet....YourXSLT.../xsl:stylesheet";
            // dxx runs on each change to drc's text.
            drc.TextChanged += new System.EventHandler(dxx);
            // 
            // drj
            // 
            drj.Controls.Add(drn);
            // drl is added third, after drn and drm, so drn and drm are in front of it where they
            // overlap.
            drj.Controls.Add(drm);
            drj.Controls.Add(drl);
            drj.Controls.Add(drk);
            drj.Location = new System.Drawing.Point(4, 22);
            drj.Name = "drj";
            drj.Padding = new System.Windows.Forms.Padding(3);
            drj.Size = new System.Drawing.Size(577, 224);
            drj.TabIndex = 11;
            drj.Text = "Virtual Directory Col";
            drj.UseVisualStyleBackColor = true;
            // 
            // drn
            // 
            drn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            drn.AutoSize = true;
            drn.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            // drn at y 135 lies inside drl's area (y 3 to 156). Because drn is added before drl it
            // would be drawn over drl once shown.
            drn.Location = new System.Drawing.Point(376, 135);
            drn.Name = "drn";
            drn.Size = new System.Drawing.Size(198, 13);
            drn.TabIndex = 74;
            drn.TabStop = true;
            drn.Text = "Include Folders without Virtual files Eg. @empty";
            // drn starts hidden, so dug is not reachable from this link until it is made visible.
            drn.Visible = false;
            drn.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(dug);
            // 
            // drm
            // 
            drm.Location = new System.Drawing.Point(16, 173);
            drm.Name = "drm";
            drm.Size = new System.Drawing.Size(244, 23);
            drm.TabIndex = 73;
            drm.Text = "Insert Row if Virtual Prefix Element not exists";
            drm.UseVisualStyleBackColor = true;
            // dxp runs when drm is clicked.
            drm.Click += new System.EventHandler(dxp);
            // 
            // drl
            // 
            drl.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            // drl takes the top 153 px of the padded page, y 3 to 156, leaving the strip below for
            // the buttons.
            drl.Dock = System.Windows.Forms.DockStyle.Top;
            drl.EnableLite3DStyle = true;
            drl.ImageKey = "";
            drl.Location = new System.Drawing.Point(3, 3);
            drl.Message = resources.GetString("drl.Message");
            drl.MessageBackColor = System.Drawing.Color.LightGoldenrodYellow;
            drl.MessageForeColor = System.Drawing.Color.Maroon;
            drl.Name = "drl";
            drl.ReadMoreLink = "";
            drl.Size = new System.Drawing.Size(571, 153);
            drl.TabIndex = 72;
            // 
            // drk
            // 
            drk.Location = new System.Drawing.Point(277, 173);
            drk.Name = "drk";
            drk.Size = new System.Drawing.Size(244, 23);
            drk.TabIndex = 71;
            drk.Text = "Insert Row if Prefix Element not exists";
            drk.UseVisualStyleBackColor = true;
            // dxq runs when drk is clicked.
            drk.Click += new System.EventHandler(dxq);
            // 
            // dlq
            // 
            dlq.Controls.Add(dns);
            // dlq is a 31 px strip that holds the hidden caption dns, the dlr checkbox and the
            // connection picker dls.
            dlq.Controls.Add(dlr);
            dlq.Controls.Add(dls);
            // As Top dock in dis, dlq sits at y 0 and pushes diy down to y 31.
            dlq.Dock = System.Windows.Forms.DockStyle.Top;
            dlq.Location = new System.Drawing.Point(0, 0);
            dlq.Name = "dlq";
            dlq.Size = new System.Drawing.Size(585, 31);
            dlq.TabIndex = 59;
            // 
            // dqx
            // 
            dqx.Location = new System.Drawing.Point(444, 0);
            dqx.Name = "dqx";
            dqx.Size = new System.Drawing.Size(144, 23);
            dqx.TabIndex = 69;
            dqx.Text = "Route Output >";
            dqx.UseVisualStyleBackColor = true;
            // Hidden at start, dqx cannot be clicked, so dxo is reached from this button only
            // after it is shown.
            dqx.Visible = false;
            dqx.Click += new System.EventHandler(dxo);
            // 
            // dry
            // 
            dry.AutoSize = true;
            // dry, just below dqx, is also hidden at start.
            dry.Location = new System.Drawing.Point(447, 25);
            dry.Name = "dry";
            dry.Size = new System.Drawing.Size(166, 17);
            dry.TabIndex = 70;
            dry.Text = "Show Additional Options";
            dry.UseVisualStyleBackColor = true;
            dry.Visible = false;
            // dxv runs when dry's Checked state changes.
            dry.CheckedChanged += new System.EventHandler(dxv);
            // 
            // dns
            // 
            dns.AutoSize = true;
            // dns is hidden even when dis and dlq are shown.
            dns.Location = new System.Drawing.Point(6, 9);
            dns.Name = "dns";
            dns.Size = new System.Drawing.Size(182, 13);
            dns.TabIndex = 65;
            dns.Text = "Optional Base Folder URL to Browse";
            dns.Visible = false;
            // 
            // dls
            // 
            dls.AddCreateNew = false;
            // Anchored Top|Left|Right, dls stretches with dlq. Its right edge at 253 + 325 = 578
            // leaves 7 px inside the 585 px strip.
            dls.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // No connection types are filtered here, and AddCreateNew is off, so the picker offers
            // no create-new entry.
            dls.ConnectionTypes = "";
            dls.DropDownWidth = 400;
            dls.Location = new System.Drawing.Point(253, 4);
            dls.Name = "dls";
            dls.Size = new System.Drawing.Size(325, 25);
            dls.TabIndex = 0;
            // dwu runs when the selected connection changes.
            dls.SelectedIndexChanged += new System.EventHandler(dwu);
            // 
            // dkr
            // 
            dkr.AutoSize = true;
            // dkr is the caption for dks on the dkv tab.
            dkr.Location = new System.Drawing.Point(6, 12);
            dkr.Name = "dkr";
            dkr.Size = new System.Drawing.Size(125, 13);
            dkr.TabIndex = 69;
            dkr.Text = "Select File from Folder :";
            // 
            // dks
            // 
            dks.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // dks receives the same six encoding captions as the other encoding lists.
            dks.FormattingEnabled = true;
            dks.Items.AddRange(new object[] {
            "Auto Guess",
            "Unicode (UTF-8)",
            "ASCII",
            "65001 (UTF-8)",
            "1252 (Western)",
            "1200 (Unicode)"});
            dks.Location = new System.Drawing.Point(160, 7);
            dks.Name = "dks";
            dks.Size = new System.Drawing.Size(280, 21);
            dks.TabIndex = 68;
            // duw runs when dks's selection changes.
            dks.SelectedIndexChanged += new System.EventHandler(duw);
            // 
            // dit
            // 
            dit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // dit is hidden and stretches with the page through its Top|Left|Right anchor.
            dit.ForeColor = System.Drawing.Color.Maroon;
            dit.Location = new System.Drawing.Point(275, 3);
            dit.Name = "dit";
            dit.Size = new System.Drawing.Size(313, 37);
            dit.TabIndex = 53;
            dit.Text = "(1 root + 1 Wrapper). Eg. Items.Product is 2. This is Useful to disable external " +
    "schemas";
            dit.Visible = false;
            // 
            // diu
            // 
            diu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            diu.AutoSize = true;
            // diu is the right-most of the four top-right links, at x 535. With width 53 it ends
            // at 588, 7 px from the page edge.
            diu.Location = new System.Drawing.Point(535, 50);
            diu.Name = "diu";
            diu.Size = new System.Drawing.Size(53, 13);
            diu.TabIndex = 54;
            diu.TabStop = true;
            diu.Text = "Clear Text";
            diu.Visible = false;
            // dte runs for this link as well as for dia's SelectionChanged.
            diu.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(dte);
            // 
            // div
            // 
            div.AutoSize = true;
            // div labels diw in the dix panel.
            div.Location = new System.Drawing.Point(5, 7);
            div.Name = "div";
            div.Size = new System.Drawing.Size(65, 13);
            div.TabIndex = 56;
            div.Text = "Case change";
            // 
            // diw
            // 
            diw.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // diw uses the same six captions as the other encoding lists, so index 0 is "Auto
            // Guess".
            diw.FormattingEnabled = true;
            diw.Items.AddRange(new object[] {
            "Auto Guess",
            "Unicode (UTF-8)",
            "ASCII",
            "65001 (UTF-8)",
            "1252 (Western)",
            "1200 (Unicode)"});
            diw.Location = new System.Drawing.Point(4, 23);
            diw.Name = "diw";
            diw.Size = new System.Drawing.Size(144, 21);
            diw.TabIndex = 55;
            // duk also handles dso's LinkClicked, so it serves both a ComboBox and a LinkLabel.
            diw.SelectedIndexChanged += new System.EventHandler(duk);
            // 
            // dix
            // 
            dix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // dix holds only div and diw and stretches with the page through its Top|Left|Right
            // anchor.
            dix.Controls.Add(div);
            dix.Controls.Add(diw);
            // With y −4, dix starts 4 px above the page's top edge, and that strip is clipped.
            dix.Location = new System.Drawing.Point(278, -4);
            dix.Name = "dix";
            dix.Size = new System.Drawing.Size(320, 48);
            dix.TabIndex = 57;
            // 
            // djm
            // 
            djm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // djm is the panel of the djt tab that holds the options row. It is added after dkp,
            // dig and dim, so it lies behind them.
            djm.Controls.Add(dne);
            djm.Controls.Add(dip);
            djm.Controls.Add(dlc);
            djm.Controls.Add(dlb);
            djm.Controls.Add(djl);
            djm.Controls.Add(diq);
            djm.Controls.Add(dir);
            djm.Location = new System.Drawing.Point(6, 32);
            djm.Name = "djm";
            djm.Size = new System.Drawing.Size(567, 53);
            djm.TabIndex = 60;
            // 
            // dlc
            // 
            dlc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // dlc stretches inside djm. Its right edge at 269 + 294 = 563 leaves 4 px of the 567
            // px panel.
            dlc.Location = new System.Drawing.Point(269, 26);
            dlc.Name = "dlc";
            dlc.Size = new System.Drawing.Size(294, 20);
            dlc.TabIndex = 64;
            dlc.WaterMarkColor = System.Drawing.Color.Gray;
            dlc.WaterMarkText = ".Key for Output Table (Eg: Person) Use ~ if path has same file pattern ";
            // dvd runs on each change to dlc's text.
            dlc.TextChanged += new System.EventHandler(dvd);
            // 
            // dlb
            // 
            dlb.AutoSize = true;
            // dlb is forced to black text, unlike the maroon checkboxes beside it.
            dlb.ForeColor = System.Drawing.Color.Black;
            dlb.Location = new System.Drawing.Point(5, 28);
            dlb.Name = "dlb";
            dlb.Size = new System.Drawing.Size(269, 17);
            dlb.TabIndex = 62;
            dlb.Text = "";
            dlb.UseVisualStyleBackColor = true;
            // dvc runs when dlb is toggled.
            dlb.CheckedChanged += new System.EventHandler(dvc);
            // 
            // djs
            // 
            djs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // djs holds fourteen pages, and its header order follows this Add order. doj (TabIndex
            // 7) comes first and drz last.
            djs.Controls.Add(doj);
            djs.Controls.Add(doq);
            djs.Controls.Add(doo);
            djs.Controls.Add(djt);
            djs.Controls.Add(dnj);
            djs.Controls.Add(dqg);
            djs.Controls.Add(dke);
            djs.Controls.Add(dny);
            djs.Controls.Add(dlt);
            djs.Controls.Add(dju);
            djs.Controls.Add(dkv);
            djs.Controls.Add(dpd);
            djs.Controls.Add(dpl);
            djs.Controls.Add(drz);
            // Anchored Bottom|Left|Right, djs keeps its 114 px height and its gap to the bottom
            // edge. It spans y 399 to 513, leaving 70 px below on the 583 px page.
            djs.Location = new System.Drawing.Point(5, 399);
            djs.Name = "djs";
            // Index 0 selects doj, the first page added.
            djs.SelectedIndex = 0;
            djs.Size = new System.Drawing.Size(585, 114);
            djs.TabIndex = 62;
            // 
            // doj
            // 
            doj.Controls.Add(dpx);
            doj.Controls.Add(dpt);
            doj.Controls.Add(dpu);
            doj.Controls.Add(dpv);
            doj.Controls.Add(dpw);
            doj.Controls.Add(don);
            doj.Controls.Add(dok);
            doj.Controls.Add(dol);
            doj.Controls.Add(dom);
            doj.Location = new System.Drawing.Point(4, 22);
            doj.Name = "doj";
            doj.Size = new System.Drawing.Size(577, 88);
            doj.TabIndex = 7;
            doj.Text = "";
            doj.UseVisualStyleBackColor = true;
            // 
            // dpt
            // 
            dpt.AutoSize = true;
            // dpt and dpv are captions for the two spinners dpu and dpw on the row at y 29 to 31.
            dpt.Location = new System.Drawing.Point(14, 31);
            dpt.Name = "dpt";
            dpt.Size = new System.Drawing.Size(101, 13);
            dpt.TabIndex = 121;
            dpt.Text = "";
            // 
            // dpu
            // 
            dpu.Location = new System.Drawing.Point(141, 29);
            // dpu accepts 0..1,000,000,000.
            dpu.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            dpu.Name = "dpu";
            dpu.Size = new System.Drawing.Size(65, 20);
            dpu.TabIndex = 120;
            // 
            // dpv
            // 
            dpv.AutoSize = true;
            dpv.Location = new System.Drawing.Point(212, 31);
            dpv.Name = "dpv";
            dpv.Size = new System.Drawing.Size(89, 13);
            dpv.TabIndex = 119;
            dpv.Text = "";
            // 
            // dpw
            // 
            dpw.Location = new System.Drawing.Point(307, 29);
            // dpw, 166 px to the right of dpu, has the same 0..1,000,000,000 range.
            dpw.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            dpw.Name = "dpw";
            dpw.Size = new System.Drawing.Size(65, 20);
            dpw.TabIndex = 118;
            // 
            // don
            // 
            don.AutoSize = true;
            // don sits at (215,7) on doj with no handler attached in this method.
            don.Location = new System.Drawing.Point(215, 7);
            don.Name = "don";
            don.Size = new System.Drawing.Size(163, 17);
            don.TabIndex = 112;
            don.Text = "";
            don.UseVisualStyleBackColor = true;
            // 
            // dok
            // 
            dok.AutoSize = true;
            // dok is the caption for dom on the row at y 5 to 8.
            dok.Location = new System.Drawing.Point(14, 8);
            dok.Name = "dok";
            dok.Size = new System.Drawing.Size(85, 13);
            dok.TabIndex = 108;
            dok.Text = "";
            // 
            // dol
            // 
            dol.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            // Dock Bottom places dol at y 88 − 36 = 52 on the unpadded 88 px page.
            dol.Dock = System.Windows.Forms.DockStyle.Bottom;
            dol.EnableLite3DStyle = true;
            dol.ImageKey = "";
            dol.Location = new System.Drawing.Point(0, 52);
            // The info panel's message comes from resources under "dol.Message".
            dol.Message = resources.GetString("dol.Message");
            dol.MessageBackColor = System.Drawing.Color.LightGoldenrodYellow;
            dol.MessageForeColor = System.Drawing.Color.Maroon;
            dol.Name = "dol";
            dol.ReadMoreLink = "";
            dol.Size = new System.Drawing.Size(577, 36);
            dol.TabIndex = 111;
            // 
            // dom
            // 
            dom.FormattingEnabled = true;
            // No DropDownStyle is set, so dom uses the default editable style, and users can type
            // a value as well as pick one of its ten entries.
            dom.Items.AddRange(new object[] {
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            ""});
            dom.Location = new System.Drawing.Point(119, 5);
            dom.Name = "dom";
            dom.Size = new System.Drawing.Size(85, 21);
            dom.TabIndex = 110;
            dom.Text = "";
            // 
            // doq
            // 
            doq.Controls.Add(dsh);
            // doq holds two single-character text boxes and seven checkboxes, none with a handler
            // in this method.
            doq.Controls.Add(doz);
            doq.Controls.Add(dow);
            doq.Controls.Add(dox);
            doq.Controls.Add(dou);
            doq.Controls.Add(dov);
            doq.Controls.Add(dot);
            doq.Controls.Add(dor);
            doq.Controls.Add(dos);
            doq.Location = new System.Drawing.Point(4, 22);
            doq.Name = "doq";
            doq.Size = new System.Drawing.Size(577, 88);
            doq.TabIndex = 9;
            doq.Text = "";
            doq.UseVisualStyleBackColor = true;
            // 
            // dsh
            // 
            dsh.AutoSize = true;
            // dsh sits on the lowest row at y 55, right of doz, which ends at 9 + 326 = 335.
            dsh.Location = new System.Drawing.Point(345, 55);
            dsh.Name = "dsh";
            dsh.Size = new System.Drawing.Size(191, 17);
            dsh.TabIndex = 124;
            dsh.Text = "";
            dsh.UseVisualStyleBackColor = true;
            // 
            // doz
            // 
            doz.AutoSize = true;
            doz.Location = new System.Drawing.Point(9, 55);
            doz.Name = "doz";
            doz.Size = new System.Drawing.Size(326, 17);
            doz.TabIndex = 118;
            doz.Text = "";
            doz.UseVisualStyleBackColor = true;
            // 
            // dow
            // 
            dow.Location = new System.Drawing.Point(469, 30);
            // MaxLength 1 limits typing to one character. Text assigned from code is not limited
            // by MaxLength.
            dow.MaxLength = 1;
            dow.Name = "dow";
            dow.Size = new System.Drawing.Size(29, 20);
            dow.TabIndex = 115;
            dow.Text = "";
            // 
            // dox
            // 
            dox.AutoSize = true;
            dox.Location = new System.Drawing.Point(296, 32);
            dox.Name = "dox";
            dox.Size = new System.Drawing.Size(174, 17);
            dox.TabIndex = 114;
            dox.Text = "";
            dox.UseVisualStyleBackColor = true;
            // 
            // dou
            // 
            dou.AutoSize = true;
            dou.Location = new System.Drawing.Point(217, 32);
            dou.Name = "dou";
            dou.Size = new System.Drawing.Size(73, 17);
            dou.TabIndex = 71;
            dou.Text = "";
            dou.UseVisualStyleBackColor = true;
            // 
            // dov
            // 
            dov.AutoSize = true;
            dov.Location = new System.Drawing.Point(124, 32);
            dov.Name = "dov";
            dov.Size = new System.Drawing.Size(87, 17);
            dov.TabIndex = 70;
            dov.Text = "";
            dov.UseVisualStyleBackColor = true;
            // 
            // dot
            // 
            dot.Location = new System.Drawing.Point(173, 8);
            // dot, like dow, accepts one typed character. It sits right of dos, which ends at 9 +
            // 161 = 170.
            dot.MaxLength = 1;
            dot.Name = "dot";
            dot.Size = new System.Drawing.Size(29, 20);
            dot.TabIndex = 68;
            dot.Text = "";
            // 
            // dor
            // 
            dor.AutoSize = true;
            // dor starts the second row at y 32, followed by dov, dou and dox.
            dor.Location = new System.Drawing.Point(9, 32);
            dor.Name = "dor";
            dor.Size = new System.Drawing.Size(109, 17);
            dor.TabIndex = 67;
            dor.Text = "Header Content ";
            dor.UseVisualStyleBackColor = true;
            // 
            // dos
            // 
            dos.AutoSize = true;
            dos.Location = new System.Drawing.Point(9, 9);
            dos.Name = "dos";
            dos.Size = new System.Drawing.Size(161, 17);
            dos.TabIndex = 66;
            dos.Text = "";
            dos.UseVisualStyleBackColor = true;
            // 
            // doo
            // 
            doo.Controls.Add(doy);
            // doo holds two checkboxes stacked at y 12 and 35.
            doo.Controls.Add(dop);
            doo.Location = new System.Drawing.Point(4, 22);
            doo.Name = "doo";
            doo.Padding = new System.Windows.Forms.Padding(3);
            doo.Size = new System.Drawing.Size(577, 88);
            doo.TabIndex = 8;
            doo.Text = "";
            doo.UseVisualStyleBackColor = true;
            // 
            // doy
            // 
            doy.AutoSize = true;
            doy.Location = new System.Drawing.Point(9, 35);
            doy.Name = "doy";
            doy.Size = new System.Drawing.Size(187, 17);
            doy.TabIndex = 115;
            doy.Text = "";
            doy.UseVisualStyleBackColor = true;
            // 
            // dop
            // 
            dop.AutoSize = true;
            dop.Location = new System.Drawing.Point(9, 12);
            dop.Name = "dop";
            dop.Size = new System.Drawing.Size(268, 17);
            dop.TabIndex = 64;
            dop.Text = "";
            dop.UseVisualStyleBackColor = true;
            // 
            // djt
            // 
            djt.Controls.Add(dkp);
            // dkp is added first and so is frontmost. dig, dim and djm follow behind it.
            djt.Controls.Add(dig);
            djt.Controls.Add(dim);
            djt.Controls.Add(djm);
            djt.Location = new System.Drawing.Point(4, 22);
            djt.Name = "djt";
            djt.Padding = new System.Windows.Forms.Padding(3);
            djt.Size = new System.Drawing.Size(577, 88);
            djt.TabIndex = 1;
            djt.Text = "";
            djt.UseVisualStyleBackColor = true;
            // 
            // dkp
            // 
            dkp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // dkp starts at x 85, right of the bold caption dig, and stretches with the page.
            dkp.Location = new System.Drawing.Point(85, 7);
            dkp.Name = "dkp";
            dkp.Size = new System.Drawing.Size(354, 23);
            dkp.SupportPlaceHolders = false;
            dkp.TabIndex = 61;
            dkp.WaterMarkText = "";
            // dtd is shared with dif's LinkClicked, so it runs for path edits here and for that
            // link.
            dkp.TextBoxValueChanged += new System.EventHandler(dtd);
            // 
            // dnj
            // 
            dnj.Controls.Add(dqm);
            // dnj mixes captions, one link and the dqc and dqd controls.
            dnj.Controls.Add(dqn);
            dnj.Controls.Add(dqb);
            dnj.Controls.Add(dnl);
            dnj.Controls.Add(dnk);
            dnj.Controls.Add(dqc);
            dnj.Controls.Add(dqd);
            dnj.Location = new System.Drawing.Point(4, 22);
            dnj.Name = "dnj";
            dnj.Padding = new System.Windows.Forms.Padding(3);
            dnj.Size = new System.Drawing.Size(577, 88);
            dnj.TabIndex = 5;
            dnj.Text = "";
            dnj.UseVisualStyleBackColor = true;
            // 
            // dqm
            // 
            dqm.AutoSize = true;
            // dqm and dqn are bold captions at y 9 and 43.
            dqm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            dqm.Location = new System.Drawing.Point(7, 9);
            dqm.Name = "dqm";
            dqm.Size = new System.Drawing.Size(136, 13);
            dqm.TabIndex = 66;
            dqm.Text = "";
            // 
            // dqn
            // 
            dqn.AutoSize = true;
            dqn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            dqn.Location = new System.Drawing.Point(7, 43);
            dqn.Name = "dqn";
            dqn.Size = new System.Drawing.Size(319, 13);
            dqn.TabIndex = 65;
            dqn.Text = "";
            // 
            // dnl
            // 
            dnl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            dnl.AutoSize = true;
            // Anchored Top|Right, dnl keeps its distance from the page's right edge. With width
            // 116 it ends at 454 + 116 = 570.
            dnl.Location = new System.Drawing.Point(454, 25);
            dnl.Name = "dnl";
            dnl.Size = new System.Drawing.Size(116, 13);
            dnl.TabIndex = 50;
            dnl.TabStop = true;
            dnl.Text = "";
            // dti is reached from here as well as from dip and dqb.
            dnl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(dti);
            // 
            // dnk
            // 
            dnk.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // dnk stretches between x 145 and the page's right side through its Top|Left|Right
            // anchor.
            dnk.ForeColor = System.Drawing.Color.Maroon;
            dnk.Location = new System.Drawing.Point(145, 9);
            dnk.Name = "dnk";
            dnk.Size = new System.Drawing.Size(424, 34);
            dnk.TabIndex = 49;
            dnk.Text = "";
            // 
            // dqg
            // 
            dqg.Controls.Add(dqk);
            // dqg holds the dqj combo box on the left and the dqk watermark box on the right.
            dqg.Controls.Add(dql);
            dqg.Controls.Add(dqh);
            dqg.Controls.Add(dqi);
            dqg.Controls.Add(dqj);
            dqg.Location = new System.Drawing.Point(4, 22);
            dqg.Name = "dqg";
            dqg.Padding = new System.Windows.Forms.Padding(3);
            dqg.Size = new System.Drawing.Size(577, 88);
            dqg.TabIndex = 12;
            dqg.Text = "";
            dqg.UseVisualStyleBackColor = true;
            // 
            // dqk
            // 
            dqk.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // dqk stretches from x 250 with the page.
            dqk.Location = new System.Drawing.Point(250, 31);
            dqk.Name = "dqk";
            dqk.Size = new System.Drawing.Size(298, 20);
            dqk.TabIndex = 78;
            dqk.WaterMarkColor = System.Drawing.Color.Gray;
            dqk.WaterMarkText = "";
            // 
            // dql
            // 
            dql.AutoSize = true;
            dql.Location = new System.Drawing.Point(247, 11);
            dql.Name = "dql";
            dql.Size = new System.Drawing.Size(301, 13);
            dql.TabIndex = 77;
            dql.Text = "";
            // 
            // dqh
            // 
            dqh.AutoSize = true;
            dqh.ForeColor = System.Drawing.Color.Maroon;
            dqh.Location = new System.Drawing.Point(7, 60);
            dqh.Name = "dqh";
            dqh.Size = new System.Drawing.Size(474, 13);
            dqh.TabIndex = 76;
            dqh.Text = "";
            // 
            // dqi
            // 
            dqi.AutoSize = true;
            dqi.Location = new System.Drawing.Point(7, 11);
            dqi.Name = "dqi";
            dqi.Size = new System.Drawing.Size(150, 13);
            dqi.TabIndex = 66;
            dqi.Text = "";
            // 
            // dke
            // 
            dke.Controls.Add(dkh);
            // dkh is added first and is frontmost, overlapping dkf and dkg where their bounds
            // meet.
            dke.Controls.Add(dkf);
            dke.Controls.Add(dkg);
            dke.Location = new System.Drawing.Point(4, 22);
            dke.Name = "dke";
            dke.Padding = new System.Windows.Forms.Padding(3);
            dke.Size = new System.Drawing.Size(577, 88);
            dke.TabIndex = 2;
            dke.Text = "";
            dke.UseVisualStyleBackColor = true;
            // 
            // dkf
            // 
            dkf.AutoSize = true;
            dkf.Location = new System.Drawing.Point(8, 11);
            dkf.Name = "dkf";
            dkf.Size = new System.Drawing.Size(192, 13);
            dkf.TabIndex = 52;
            dkf.Text = "";
            // 
            // dkg
            // 
            dkg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            dkg.Location = new System.Drawing.Point(217, 8);
            dkg.Name = "dkg";
            dkg.Size = new System.Drawing.Size(295, 20);
            dkg.TabIndex = 51;
            dkg.WaterMarkColor = System.Drawing.Color.Gray;
            dkg.WaterMarkText = "";
            // duz runs on each change to dkg's text.
            dkg.TextChanged += new System.EventHandler(duz);
            // 
            // dny
            // 
            dny.Controls.Add(dpy);
            // dny's children include overlapping boxes. dpy, added first, is frontmost once
            // visible.
            dny.Controls.Add(doh);
            dny.Controls.Add(dof);
            dny.Controls.Add(dnz);
            dny.Controls.Add(dob);
            dny.Controls.Add(doc);
            dny.Controls.Add(dod);
            dny.Controls.Add(doe);
            dny.Controls.Add(doa);
            dny.Controls.Add(doi);
            dny.Location = new System.Drawing.Point(4, 22);
            dny.Name = "dny";
            dny.Padding = new System.Windows.Forms.Padding(3);
            dny.Size = new System.Drawing.Size(577, 88);
            dny.TabIndex = 6;
            dny.Text = "";
            dny.UseVisualStyleBackColor = true;
            // 
            // dpy
            // 
            dpy.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // dpy is anchored on all four sides, so once shown it grows with dny.
            dpy.Controls.Add(dqa);
            dpy.Controls.Add(dpz);
            dpy.Location = new System.Drawing.Point(9, 30);
            dpy.Name = "dpy";
            dpy.Size = new System.Drawing.Size(559, 54);
            dpy.TabIndex = 72;
            // dpy starts hidden, so dqa and dpz are not seen at first.
            dpy.Visible = false;
            // 
            // dqa
            // 
            dqa.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // dqa fills dpy from x 145 and stretches with it through its four-side anchor.
            dqa.Location = new System.Drawing.Point(145, 5);
            dqa.Multiline = true;
            dqa.Name = "dqa";
            // ReadOnly with a vertical scroll bar makes dqa a scrollable display of multi-line
            // text.
            dqa.ReadOnly = true;
            dqa.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            dqa.Size = new System.Drawing.Size(407, 45);
            dqa.TabIndex = 22;
            // 
            // dpz
            // 
            dpz.Image = global::TelriTor.PowerPack.Resources.img_edit;
            // The image from the strongly typed Resources class is aligned left and the text
            // right, so the two do not overlap on the 127 px button.
            dpz.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            dpz.Location = new System.Drawing.Point(3, 6);
            dpz.Name = "dpz";
            dpz.Size = new System.Drawing.Size(127, 23);
            dpz.TabIndex = 21;
            dpz.Text = "";
            dpz.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            dpz.UseVisualStyleBackColor = true;
            // dxi runs when dpz is clicked.
            dpz.Click += new System.EventHandler(dxi);
            // 
            // doh
            // 
            doh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // doh, anchored Top|Right, keeps its distance from dny's right edge and starts hidden.
            doh.AutoSize = true;
            doh.Location = new System.Drawing.Point(393, 32);
            doh.Name = "doh";
            doh.Size = new System.Drawing.Size(162, 17);
            doh.TabIndex = 70;
            doh.Text = "";
            doh.UseVisualStyleBackColor = true;
            doh.Visible = false;
            // dxc runs when doh's Checked state changes.
            doh.CheckedChanged += new System.EventHandler(dxc);
            // 
            // dnz
            // 
            dnz.AutoSize = true;
            dnz.Location = new System.Drawing.Point(7, 59);
            dnz.Name = "dnz";
            dnz.Size = new System.Drawing.Size(92, 13);
            dnz.TabIndex = 67;
            dnz.Text = "";
            // 
            // dob
            // 
            dob.AutoSize = true;
            dob.Location = new System.Drawing.Point(6, 36);
            dob.Name = "dob";
            dob.Size = new System.Drawing.Size(101, 13);
            dob.TabIndex = 65;
            dob.Text = "";
            // 
            // doc
            // 
            doc.AutoSize = true;
            doc.Location = new System.Drawing.Point(6, 9);
            doc.Name = "doc";
            doc.Size = new System.Drawing.Size(84, 13);
            doc.TabIndex = 64;
            doc.Text = "";
            // 
            // doe
            // 
            doe.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // doe starts at x 113 and stretches with the page, ending at 386 at design size.
            doe.Location = new System.Drawing.Point(113, 31);
            doe.Name = "doe";
            doe.Size = new System.Drawing.Size(273, 22);
            doe.SupportPlaceHolders = false;
            doe.TabIndex = 62;
            doe.WaterMarkText = "";
            // dxa handles value changes of doe.
            doe.TextBoxValueChanged += new System.EventHandler(dxa);
            // 
            // doa
            // 
            doa.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // doa (y 56) and doi (y 55) occupy almost the same place. doa is added to dny first,
            // so it is in front whenever both are visible.
            doa.Location = new System.Drawing.Point(113, 56);
            doa.Name = "doa";
            doa.Size = new System.Drawing.Size(273, 22);
            doa.SupportPlaceHolders = false;
            doa.TabIndex = 66;
            doa.WaterMarkText = "";
            // dxb handles value changes of doa.
            doa.TextBoxValueChanged += new System.EventHandler(dxb);
            // 
            // doi
            // 
            doi.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            doi.Location = new System.Drawing.Point(113, 55);
            doi.Name = "doi";
            doi.Size = new System.Drawing.Size(273, 22);
            doi.SupportPlaceHolders = false;
            doi.TabIndex = 71;
            // doi starts hidden, so doa is the box seen in this slot at first.
            doi.Visible = false;
            doi.WaterMarkText = "";
            // dxd handles value changes of doi.
            doi.TextBoxValueChanged += new System.EventHandler(dxd);
            // 
            // dlt
            // 
            dlt.Controls.Add(dso);
            // dlt holds the dsl panel between two links and one checkbox.
            dlt.Controls.Add(dsl);
            dlt.Controls.Add(dsk);
            dlt.Controls.Add(dlu);
            dlt.Location = new System.Drawing.Point(4, 22);
            dlt.Name = "dlt";
            dlt.Padding = new System.Windows.Forms.Padding(3);
            dlt.Size = new System.Drawing.Size(577, 88);
            dlt.TabIndex = 4;
            dlt.Text = "";
            dlt.UseVisualStyleBackColor = true;
            // 
            // dso
            // 
            dso.AutoSize = true;
            // dso sits at (457,33) on dlt.
            dso.Location = new System.Drawing.Point(457, 33);
            dso.Name = "dso";
            dso.Size = new System.Drawing.Size(65, 13);
            dso.TabIndex = 80;
            dso.TabStop = true;
            dso.Text = "";
            // duk also handles diw's selection changes, so two kinds of sender reach it.
            dso.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(duk);
            // 
            // dsl
            // 
            dsl.Controls.Add(dsp);
            // dsl groups two checkboxes on top and two watermark boxes below.
            dsl.Controls.Add(dsq);
            dsl.Controls.Add(dsr);
            dsl.Controls.Add(dss);
            dsl.Controls.Add(dsn);
            dsl.Controls.Add(dsm);
            dsl.Location = new System.Drawing.Point(28, 30);
            dsl.Name = "dsl";
            dsl.Size = new System.Drawing.Size(543, 52);
            dsl.TabIndex = 75;
            // 
            // dsp
            // 
            dsp.AutoSize = true;
            dsp.Location = new System.Drawing.Point(231, 29);
            dsp.Name = "dsp";
            dsp.Size = new System.Drawing.Size(61, 13);
            dsp.TabIndex = 79;
            dsp.Text = "";
            // 
            // dsq
            // 
            dsq.AutoSize = true;
            dsq.Location = new System.Drawing.Point(3, 29);
            dsq.Name = "dsq";
            dsq.Size = new System.Drawing.Size(56, 13);
            dsq.TabIndex = 78;
            dsq.Text = "";
            // 
            // dsr
            // 
            dsr.Location = new System.Drawing.Point(305, 26);
            // dsr starts at x 305, right of its caption dsp at x 231.
            dsr.Name = "dsr";
            dsr.Size = new System.Drawing.Size(189, 20);
            dsr.TabIndex = 76;
            dsr.WaterMarkColor = System.Drawing.SystemColors.GrayText;
            dsr.WaterMarkText = "";
            // 
            // dss
            // 
            dss.Location = new System.Drawing.Point(77, 26);
            // dss starts at x 77, right of its caption dsq at x 3.
            dss.Name = "dss";
            dss.Size = new System.Drawing.Size(133, 20);
            dss.TabIndex = 75;
            dss.WaterMarkColor = System.Drawing.SystemColors.GrayText;
            dss.WaterMarkText = "";
            // 
            // dsn
            // 
            dsn.AutoSize = true;
            dsn.Location = new System.Drawing.Point(225, 3);
            dsn.Name = "dsn";
            dsn.Size = new System.Drawing.Size(196, 17);
            dsn.TabIndex = 74;
            dsn.Text = "";
            dsn.UseVisualStyleBackColor = true;
            // dsn, dsm and dlu all share dwi, so dwi must tell them apart by sender if their
            // behaviour differs.
            dsn.CheckedChanged += new System.EventHandler(dwi);
            // 
            // dsm
            // 
            dsm.AutoSize = true;
            dsm.Location = new System.Drawing.Point(3, 3);
            dsm.Name = "dsm";
            dsm.Size = new System.Drawing.Size(216, 17);
            dsm.TabIndex = 73;
            dsm.Text = "";
            dsm.UseVisualStyleBackColor = true;
            dsm.CheckedChanged += new System.EventHandler(dwi);
            // 
            // dsk
            // 
            dsk.AutoSize = true;
            // dsk sits at (259,10) on dlt, next to dlu.
            dsk.Location = new System.Drawing.Point(259, 10);
            dsk.Name = "dsk";
            dsk.Size = new System.Drawing.Size(65, 13);
            dsk.TabIndex = 72;
            dsk.TabStop = true;
            dsk.Text = "";
            // duh runs when dsk is clicked.
            dsk.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(duh);
            // 
            // dlu
            // 
            dlu.AutoSize = true;
            dlu.Location = new System.Drawing.Point(12, 9);
            dlu.Name = "dlu";
            dlu.Size = new System.Drawing.Size(211, 17);
            dlu.TabIndex = 70;
            dlu.Text = "";
            dlu.UseVisualStyleBackColor = true;
            // dlu is the third checkbox wired to dwi.
            dlu.CheckedChanged += new System.EventHandler(dwi);
            // 
            // dju
            // 
            dju.Controls.Add(drx);
            // dju arranges three captioned rows: djz at y 8, djw at y 33, and dnq with drw and drx
            // at y 59.
            dju.Controls.Add(drw);
            dju.Controls.Add(dnq);
            dju.Controls.Add(dnr);
            dju.Controls.Add(djv);
            dju.Controls.Add(djw);
            dju.Controls.Add(djx);
            dju.Controls.Add(djy);
            dju.Controls.Add(djz);
            dju.Location = new System.Drawing.Point(4, 22);
            dju.Name = "dju";
            dju.Padding = new System.Windows.Forms.Padding(3);
            dju.Size = new System.Drawing.Size(577, 88);
            dju.TabIndex = 0;
            dju.Text = "";
            dju.UseVisualStyleBackColor = true;
            // 
            // drx
            // 
            drx.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // drx stretches with the page from x 369 and ends at 565.
            drx.Location = new System.Drawing.Point(369, 59);
            drx.Name = "drx";
            drx.Size = new System.Drawing.Size(196, 20);
            drx.TabIndex = 72;
            drx.WaterMarkColor = System.Drawing.Color.Gray;
            drx.WaterMarkText = "";
            // dxu runs on each change to drx's text.
            drx.TextChanged += new System.EventHandler(dxu);
            // 
            // drw
            // 
            drw.AutoSize = true;
            drw.Location = new System.Drawing.Point(184, 61);
            drw.Name = "drw";
            drw.Size = new System.Drawing.Size(179, 17);
            drw.TabIndex = 71;
            drw.Text = "";
            drw.UseVisualStyleBackColor = true;
            // dxt runs when drw is toggled.
            drw.CheckedChanged += new System.EventHandler(dxt);
            // 
            // dnq
            // 
            dnq.Location = new System.Drawing.Point(113, 59);
            // dnq is a narrow 39 px TextBox with no input filtering.
            dnq.Name = "dnq";
            dnq.Size = new System.Drawing.Size(39, 20);
            dnq.TabIndex = 52;
            dnq.Text = "";
            // duv runs on every change to dnq's text.
            dnq.TextChanged += new System.EventHandler(duv);
            // 
            // dnr
            // 
            dnr.AutoSize = true;
            dnr.Location = new System.Drawing.Point(9, 62);
            dnr.Name = "dnr";
            dnr.Size = new System.Drawing.Size(85, 13);
            dnr.TabIndex = 53;
            dnr.Text = "";
            // 
            // djv
            // 
            djv.AutoSize = true;
            djv.Location = new System.Drawing.Point(9, 36);
            djv.Name = "djv";
            djv.Size = new System.Drawing.Size(101, 13);
            djv.TabIndex = 50;
            djv.Text = "";
            // 
            // djw
            // 
            djw.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // djw stretches from x 113 with the page, 452 px wide at design size.
            djw.Location = new System.Drawing.Point(113, 33);
            djw.Name = "djw";
            djw.Size = new System.Drawing.Size(452, 20);
            djw.TabIndex = 49;
            djw.WaterMarkColor = System.Drawing.Color.Gray;
            djw.WaterMarkText = "";
            // duu runs on each change to djw's text.
            djw.TextChanged += new System.EventHandler(duu);
            // 
            // djy
            // 
            djy.AutoSize = true;
            djy.Location = new System.Drawing.Point(9, 12);
            djy.Name = "djy";
            djy.Size = new System.Drawing.Size(101, 13);
            djy.TabIndex = 47;
            djy.Text = "";
            // 
            // djz
            // 
            djz.Location = new System.Drawing.Point(113, 8);
            // djz accepts 0..1,000,000,000.
            djz.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            djz.Name = "djz";
            djz.Size = new System.Drawing.Size(52, 20);
            djz.TabIndex = 46;
            // dut runs on every value change of djz, whether stepped with the arrows or typed.
            djz.ValueChanged += new System.EventHandler(dut);
            // 
            // dkv
            // 
            dkv.Controls.Add(drv);
            // dkv holds the file-output row: dkt with dku, dkr with dks, and the dog link.
            dkv.Controls.Add(dqy);
            dkv.Controls.Add(dog);
            dkv.Controls.Add(dkt);
            dkv.Controls.Add(dkr);
            dkv.Controls.Add(dku);
            dkv.Controls.Add(dks);
            dkv.Location = new System.Drawing.Point(4, 22);
            dkv.Name = "dkv";
            dkv.Padding = new System.Windows.Forms.Padding(3);
            dkv.Size = new System.Drawing.Size(577, 88);
            dkv.TabIndex = 3;
            dkv.Text = "";
            dkv.UseVisualStyleBackColor = true;
            // 
            // drv
            // 
            drv.AutoSize = true;
            drv.Location = new System.Drawing.Point(9, 60);
            drv.Name = "drv";
            drv.Size = new System.Drawing.Size(205, 17);
            drv.TabIndex = 74;
            drv.Text = "";
            drv.UseVisualStyleBackColor = true;
            // dxr runs when drv is toggled.
            drv.CheckedChanged += new System.EventHandler(dxr);
            // 
            // dqy
            // 
            dqy.AutoSize = true;
            dqy.Location = new System.Drawing.Point(223, 60);
            dqy.Name = "dqy";
            dqy.Size = new System.Drawing.Size(282, 17);
            dqy.TabIndex = 73;
            dqy.Text = "";
            dqy.UseVisualStyleBackColor = true;
            // dxs runs when dqy is toggled.
            dqy.CheckedChanged += new System.EventHandler(dxs);
            // 
            // dpd
            // 
            dpd.Controls.Add(dpi);
            // dpd pairs three captions with three DropDownList combo boxes.
            dpd.Controls.Add(dpj);
            dpd.Controls.Add(dpk);
            dpd.Controls.Add(dpg);
            dpd.Controls.Add(dph);
            dpd.Controls.Add(dpe);
            dpd.Controls.Add(dpf);
            dpd.Location = new System.Drawing.Point(4, 22);
            dpd.Name = "dpd";
            dpd.Padding = new System.Windows.Forms.Padding(3);
            dpd.Size = new System.Drawing.Size(577, 88);
            dpd.TabIndex = 10;
            dpd.Text = "";
            dpd.UseVisualStyleBackColor = true;
            // 
            // dpi
            // 
            dpi.AutoSize = true;
            dpi.Location = new System.Drawing.Point(6, 64);
            dpi.Name = "dpi";
            dpi.Size = new System.Drawing.Size(40, 13);
            dpi.TabIndex = 120;
            dpi.Text = "";
            // 
            // dpj
            // 
            dpj.AutoSize = true;
            dpj.ForeColor = System.Drawing.Color.Maroon;
            dpj.Location = new System.Drawing.Point(290, 64);
            dpj.Name = "dpj";
            dpj.Size = new System.Drawing.Size(290, 13);
            dpj.TabIndex = 119;
            dpj.Text = "";
            // 
            // dpk
            // 
            dpk.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // dpk, like dph, gets no items in this method, so its selection stays at -1 for now.
            dpk.FormattingEnabled = true;
            dpk.Location = new System.Drawing.Point(105, 61);
            dpk.Name = "dpk";
            dpk.Size = new System.Drawing.Size(181, 21);
            dpk.TabIndex = 118;
            // 
            // dpg
            // 
            dpg.AutoSize = true;
            dpg.Location = new System.Drawing.Point(6, 13);
            dpg.Name = "dpg";
            dpg.Size = new System.Drawing.Size(52, 13);
            dpg.TabIndex = 117;
            dpg.Text = "";
            // 
            // dph
            // 
            dph.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            dph.FormattingEnabled = true;
            dph.Location = new System.Drawing.Point(105, 7);
            dph.Name = "dph";
            dph.Size = new System.Drawing.Size(141, 21);
            dph.TabIndex = 116;
            // 
            // dpe
            // 
            dpe.AutoSize = true;
            dpe.Location = new System.Drawing.Point(6, 38);
            dpe.Name = "dpe";
            dpe.Size = new System.Drawing.Size(72, 13);
            dpe.TabIndex = 115;
            dpe.Text = "";
            // 
            // dpf
            // 
            dpf.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            dpf.FormattingEnabled = true;
            // dpf receives two entries, so its SelectedIndex can be -1, 0 or 1.
            dpf.Items.AddRange(new object[] {
            "",
            ""});
            dpf.Location = new System.Drawing.Point(105, 34);
            dpf.Name = "dpf";
            dpf.Size = new System.Drawing.Size(360, 21);
            dpf.TabIndex = 114;
            // 
            // dpl
            // 
            dpl.Controls.Add(dpp);
            // dpl stacks a caption and three checkboxes at y 3, 20, 43 and 66.
            dpl.Controls.Add(dpm);
            dpl.Controls.Add(dpn);
            dpl.Controls.Add(dpo);
            dpl.Location = new System.Drawing.Point(4, 22);
            dpl.Name = "dpl";
            dpl.Padding = new System.Windows.Forms.Padding(3);
            dpl.Size = new System.Drawing.Size(577, 88);
            dpl.TabIndex = 11;
            dpl.Text = "";
            dpl.UseVisualStyleBackColor = true;
            // 
            // dpp
            // 
            dpp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            dpp.AutoSize = true;
            dpp.ForeColor = System.Drawing.Color.Maroon;
            dpp.Location = new System.Drawing.Point(7, 3);
            dpp.Name = "dpp";
            dpp.Size = new System.Drawing.Size(411, 13);
            dpp.TabIndex = 74;
            dpp.Text = "";
            // 
            // dpm
            // 
            dpm.AutoSize = true;
            // dpm is 556 px wide, which fills almost the whole 577 px page.
            dpm.Location = new System.Drawing.Point(9, 66);
            dpm.Name = "dpm";
            dpm.Size = new System.Drawing.Size(556, 17);
            dpm.TabIndex = 73;
            dpm.Text = "";
            dpm.UseVisualStyleBackColor = true;
            // 
            // dpn
            // 
            dpn.AutoSize = true;
            dpn.Location = new System.Drawing.Point(9, 43);
            dpn.Name = "dpn";
            dpn.Size = new System.Drawing.Size(344, 17);
            dpn.TabIndex = 72;
            dpn.Text = "";
            dpn.UseVisualStyleBackColor = true;
            // 
            // dpo
            // 
            dpo.AutoSize = true;
            dpo.Location = new System.Drawing.Point(9, 20);
            dpo.Name = "dpo";
            dpo.Size = new System.Drawing.Size(414, 17);
            dpo.TabIndex = 71;
            dpo.Text = "";
            dpo.UseVisualStyleBackColor = true;
            // 
            // drz
            // 
            drz.Controls.Add(dst);
            // drz holds two edit buttons, two multi-line boxes, three captions and a checkbox.
            drz.Controls.Add(dsu);
            drz.Controls.Add(dse);
            drz.Controls.Add(dsf);
            drz.Controls.Add(dsd);
            drz.Controls.Add(dsa);
            drz.Controls.Add(dsb);
            drz.Controls.Add(dsc);
            drz.Location = new System.Drawing.Point(4, 22);
            drz.Name = "drz";
            drz.Padding = new System.Windows.Forms.Padding(3);
            drz.Size = new System.Drawing.Size(577, 88);
            drz.TabIndex = 13;
            drz.Text = "";
            drz.UseVisualStyleBackColor = true;
            // 
            // dst
            // 
            dst.Image = global::TelriTor.PowerPack.Resources.img_edit;
            // dst is a 27 px image-only button placed beside dsa, which ends at 80 + 243 = 323.
            dst.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            dst.Location = new System.Drawing.Point(327, 54);
            dst.Name = "dst";
            dst.Size = new System.Drawing.Size(27, 23);
            dst.TabIndex = 23;
            dst.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            dst.UseVisualStyleBackColor = true;
            // dyi runs when dst is clicked.
            dst.Click += new System.EventHandler(dyi);
            // 
            // dsu
            // 
            dsu.Image = global::TelriTor.PowerPack.Resources.img_edit;
            // dsu is the image button for dsb's row at y 30.
            dsu.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            dsu.Location = new System.Drawing.Point(327, 30);
            dsu.Name = "dsu";
            dsu.Size = new System.Drawing.Size(27, 23);
            dsu.TabIndex = 22;
            dsu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            dsu.UseVisualStyleBackColor = true;
            // dyh runs when dsu is clicked.
            dsu.Click += new System.EventHandler(dyh);
            // 
            // dse
            // 
            dse.AutoSize = true;
            dse.Location = new System.Drawing.Point(6, 59);
            dse.Name = "dse";
            dse.Size = new System.Drawing.Size(61, 13);
            dse.TabIndex = 5;
            dse.Text = "";
            // 
            // dsf
            // 
            dsf.AutoSize = true;
            dsf.Location = new System.Drawing.Point(6, 33);
            dsf.Name = "dsf";
            dsf.Size = new System.Drawing.Size(56, 13);
            dsf.TabIndex = 4;
            dsf.Text = "";
            // 
            // dsd
            // 
            dsd.AutoSize = true;
            dsd.Location = new System.Drawing.Point(360, 35);
            dsd.Name = "dsd";
            dsd.Size = new System.Drawing.Size(351, 13);
            dsd.TabIndex = 3;
            dsd.Text = "";
            // 
            // dsa
            // 
            dsa.Location = new System.Drawing.Point(80, 56);
            // Multiline with a height of 20 keeps dsa one line tall, but it accepts line breaks.
            dsa.Multiline = true;
            dsa.Name = "dsa";
            dsa.Size = new System.Drawing.Size(243, 20);
            dsa.TabIndex = 2;
            dsa.WaterMarkColor = System.Drawing.SystemColors.GrayText;
            dsa.WaterMarkText = "";
            // dyc runs on each change to dsa's text.
            dsa.TextChanged += new System.EventHandler(dyc);
            // 
            // dsb
            // 
            dsb.Location = new System.Drawing.Point(80, 30);
            // dsb mirrors dsa one row higher, with the same width and multiline setting.
            dsb.Multiline = true;
            dsb.Name = "dsb";
            dsb.Size = new System.Drawing.Size(243, 20);
            dsb.TabIndex = 1;
            dsb.WaterMarkColor = System.Drawing.SystemColors.GrayText;
            dsb.WaterMarkText = "";
            // dyb runs on each change to dsb's text.
            dsb.TextChanged += new System.EventHandler(dyb);
            // 
            // dsc
            // 
            dsc.AutoSize = true;
            dsc.Location = new System.Drawing.Point(9, 7);
            dsc.Name = "dsc";
            dsc.Size = new System.Drawing.Size(273, 17);
            dsc.TabIndex = 0;
            dsc.Text = "";
            dsc.UseVisualStyleBackColor = true;
            // dya runs when dsc is toggled.
            dsc.CheckedChanged += new System.EventHandler(dya);
            // 
            // dkx
            // 
            dkx.AutoSize = true;
            // dkx sits in dky at x 159, between dkw and the hidden dpa.
            dkx.Location = new System.Drawing.Point(159, 4);
            dkx.Name = "dkx";
            dkx.Size = new System.Drawing.Size(56, 17);
            dkx.TabIndex = 64;
            dkx.Text = "";
            dkx.UseVisualStyleBackColor = true;
            // 
            // dky
            // 
            dky.Controls.Add(dpa);
            // dky is a 30 px strip on the page at y 43, holding three checkboxes side by side.
            dky.Controls.Add(dkw);
            dky.Controls.Add(dkx);
            dky.Location = new System.Drawing.Point(4, 43);
            dky.Name = "dky";
            dky.Size = new System.Drawing.Size(368, 30);
            dky.TabIndex = 65;
            // 
            // dld
            // 
            dld.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // dld is anchored on all four sides, so it resizes with the page like dij.
            dld.Controls.Add(dle);
            // dld (y 142 to 391) lies inside dij's area and is added to the page last, so it is
            // the backmost child and covered by dij while dij is visible.
            dld.Location = new System.Drawing.Point(7, 142);
            dld.Name = "dld";
            dld.Size = new System.Drawing.Size(581, 249);
            dld.TabIndex = 66;
            // 
            // dle
            // 
            dle.Controls.Add(dlf);
            // dle holds two pages, dlf first. With SelectedIndex 0, dlf is shown.
            dle.Controls.Add(dnu);
            // dle fills dld entirely, 581x249.
            dle.Dock = System.Windows.Forms.DockStyle.Fill;
            dle.Location = new System.Drawing.Point(0, 0);
            dle.Name = "dle";
            dle.SelectedIndex = 0;
            dle.Size = new System.Drawing.Size(581, 249);
            dle.TabIndex = 0;
            // 
            // dlf
            // 
            dlf.Controls.Add(dqt);
            // dlf's children include dlj, a panel of column-prefix options at y 103.
            dlf.Controls.Add(dqf);
            dlf.Controls.Add(dlj);
            dlf.Controls.Add(dli);
            dlf.Controls.Add(dlg);
            dlf.Controls.Add(dlh);
            dlf.Location = new System.Drawing.Point(4, 22);
            dlf.Name = "dlf";
            dlf.Padding = new System.Windows.Forms.Padding(3);
            dlf.Size = new System.Drawing.Size(573, 223);
            dlf.TabIndex = 0;
            dlf.Text = "";
            dlf.UseVisualStyleBackColor = true;
            // 
            // dqt
            // 
            dqt.AutoSize = true;
            // dqt sits on the top row at x 343, right of dqf, which ends at 7 + 252 = 259.
            dqt.Location = new System.Drawing.Point(343, 11);
            dqt.Name = "dqt";
            dqt.Size = new System.Drawing.Size(160, 17);
            dqt.TabIndex = 5;
            dqt.Text = "";
            dqt.UseVisualStyleBackColor = true;
            // 
            // dqf
            // 
            dqf.AutoSize = true;
            dqf.Location = new System.Drawing.Point(7, 11);
            dqf.Name = "dqf";
            dqf.Size = new System.Drawing.Size(252, 17);
            dqf.TabIndex = 4;
            dqf.Text = "";
            dqf.UseVisualStyleBackColor = true;
            // 
            // dlj
            // 
            dlj.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // dlj stretches with dlf through its Top|Left|Right anchor, and its children dlk and
            // dlo do the same.
            dlj.Controls.Add(dlp);
            dlj.Controls.Add(dlo);
            dlj.Controls.Add(dlm);
            dlj.Controls.Add(dln);
            dlj.Controls.Add(dll);
            dlj.Controls.Add(dlk);
            dlj.Location = new System.Drawing.Point(26, 103);
            dlj.Name = "dlj";
            dlj.Size = new System.Drawing.Size(541, 100);
            dlj.TabIndex = 3;
            // 
            // dlp
            // 
            dlp.AutoSize = true;
            dlp.ForeColor = System.Drawing.Color.Maroon;
            dlp.Location = new System.Drawing.Point(113, 80);
            dlp.Name = "dlp";
            dlp.Size = new System.Drawing.Size(286, 13);
            dlp.TabIndex = 75;
            dlp.Text = "";
            // 
            // dlo
            // 
            dlo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // dlo starts at x 113 with dlk, so the two path boxes line up on the left.
            dlo.Location = new System.Drawing.Point(113, 55);
            dlo.Name = "dlo";
            dlo.Size = new System.Drawing.Size(424, 26);
            dlo.SupportPlaceHolders = false;
            dlo.TabIndex = 74;
            dlo.WaterMarkText = "";
            // 
            // dlm
            // 
            dlm.AutoSize = true;
            dlm.Location = new System.Drawing.Point(3, 56);
            dlm.Name = "dlm";
            dlm.Size = new System.Drawing.Size(108, 13);
            dlm.TabIndex = 73;
            dlm.Text = "";
            // 
            // dln
            // 
            dln.AutoSize = true;
            dln.Location = new System.Drawing.Point(3, 7);
            dln.Name = "dln";
            dln.Size = new System.Drawing.Size(96, 13);
            dln.TabIndex = 72;
            dln.Text = "";
            // 
            // dll
            // 
            dll.AutoSize = true;
            // dll sits at x 113 below dlk in the panel's middle row.
            dll.Location = new System.Drawing.Point(113, 31);
            dll.Name = "dll";
            dll.Size = new System.Drawing.Size(195, 17);
            dll.TabIndex = 41;
            dll.Text = "";
            dll.UseVisualStyleBackColor = true;
            // 
            // dli
            // 
            dli.AutoSize = true;
            dli.Location = new System.Drawing.Point(7, 80);
            dli.Name = "dli";
            dli.Size = new System.Drawing.Size(229, 17);
            dli.TabIndex = 2;
            dli.Text = "";
            dli.UseVisualStyleBackColor = true;
            // dwd runs when dli is toggled.
            dli.CheckedChanged += new System.EventHandler(dwd);
            // 
            // dlg
            // 
            dlg.AutoSize = true;
            dlg.Location = new System.Drawing.Point(7, 57);
            dlg.Name = "dlg";
            dlg.Size = new System.Drawing.Size(321, 17);
            dlg.TabIndex = 1;
            dlg.Text = "";
            dlg.UseVisualStyleBackColor = true;
            // dwc runs when dlg is toggled.
            dlg.CheckedChanged += new System.EventHandler(dwc);
            // 
            // dlh
            // 
            dlh.AutoSize = true;
            dlh.Location = new System.Drawing.Point(7, 34);
            dlh.Name = "dlh";
            dlh.Size = new System.Drawing.Size(315, 17);
            dlh.TabIndex = 0;
            dlh.Text = "";
            dlh.UseVisualStyleBackColor = true;
            // dvf runs when dlh is toggled.
            dlh.CheckedChanged += new System.EventHandler(dvf);
            // 
            // dnu
            // 
            dnu.Controls.Add(dnx);
            // dnu holds a caption, the dnw combo box and a resource caption.
            dnu.Controls.Add(dnv);
            dnu.Controls.Add(dnw);
            dnu.Location = new System.Drawing.Point(4, 22);
            dnu.Name = "dnu";
            dnu.Padding = new System.Windows.Forms.Padding(3);
            dnu.Size = new System.Drawing.Size(573, 223);
            dnu.TabIndex = 1;
            dnu.Text = "";
            dnu.UseVisualStyleBackColor = true;
            // 
            // dnx
            // 
            dnx.ForeColor = System.Drawing.Color.Maroon;
            // dnx's text comes from resources and fills a fixed 507x65 area.
            dnx.Location = new System.Drawing.Point(13, 52);
            dnx.Name = "dnx";
            dnx.Size = new System.Drawing.Size(507, 65);
            dnx.TabIndex = 80;
            dnx.Text = resources.GetString("dnx.Text");
            // 
            // dnv
            // 
            dnv.AutoSize = true;
            dnv.Location = new System.Drawing.Point(13, 9);
            dnv.Name = "dnv";
            dnv.Size = new System.Drawing.Size(124, 13);
            dnv.TabIndex = 78;
            dnv.Text = "Stream to Destination";
            // 
            // dnd
            // 
            dnd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // dnd at (6,19) nearly overlaps dhx at (5,19), and both are 265 wide. Since dhx is
            // added to the page before dnd, dhx is in front.
            dnd.FormattingEnabled = true;
            dnd.Location = new System.Drawing.Point(6, 19);
            dnd.Name = "dnd";
            dnd.Size = new System.Drawing.Size(265, 21);
            dnd.TabIndex = 67;
            // dwl runs when dnd's selection changes.
            dnd.SelectedIndexChanged += new System.EventHandler(dwl);
            // 
            // dnf
            // 
            dnf.Controls.Add(dng);
            // dnf is hidden, which also hides its only child, dng.
            dnf.Location = new System.Drawing.Point(278, 22);
            dnf.Name = "dnf";
            dnf.Size = new System.Drawing.Size(266, 25);
            dnf.TabIndex = 68;
            dnf.Visible = false;
            // 
            // dsg
            // 
            dsg.AutoSize = true;
            // dsg sits at (162,2) and starts hidden.
            dsg.Location = new System.Drawing.Point(162, 2);
            dsg.Name = "dsg";
            dsg.Size = new System.Drawing.Size(109, 13);
            dsg.TabIndex = 71;
            dsg.TabStop = true;
            dsg.Text = "";
            dsg.Visible = false;
            // dsy is shared with dhv's Click, so it runs for this link and for that button.
            dsg.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(dsy);
            // 
            // dsv
            // 
            dsv.AutoSize = true;
            // dsv is added first to dka, which puts it in front of the other dka children.
            dsv.Location = new System.Drawing.Point(14, 204);
            dsv.Name = "dsv";
            dsv.Size = new System.Drawing.Size(485, 17);
            dsv.TabIndex = 82;
            dsv.Text = "";
            dsv.UseVisualStyleBackColor = true;
            // 
            // JsonSourcePropertyPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            // Inherit takes the scaling mode from the parent control. The page's direct children
            // are added in this order, and the first added, dsg, is frontmost.
            this.Controls.Add(dsg);
            this.Controls.Add(dis);
            this.Controls.Add(dry);
            this.Controls.Add(dqx);
            // dij follows dis in this list, so dis is in front of dij whenever dis is made
            // visible.
            this.Controls.Add(dij);
            this.Controls.Add(dnf);
            this.Controls.Add(djs);
            this.Controls.Add(dih);
            this.Controls.Add(djh);
            this.Controls.Add(dii);
            this.Controls.Add(dix);
            this.Controls.Add(diu);
            this.Controls.Add(dit);
            this.Controls.Add(dio);
            this.Controls.Add(dif);
            this.Controls.Add(die);
            this.Controls.Add(dic);
            this.Controls.Add(dhz);
            this.Controls.Add(dhw);
            this.Controls.Add(dhv);
            this.Controls.Add(dky);
            this.Controls.Add(dhx);
            this.Controls.Add(dnd);
            // dld is added last, putting it at the back of the page's z-order, behind every other
            // direct child.
            this.Controls.Add(dld);
            this.Name = "JsonSourcePropertyPage";
            // 595x583 is the page's design-time size. Anchored and docked children are laid out
            // relative to it.
            this.Size = new System.Drawing.Size(595, 583);
            ((System.ComponentModel.ISupportInitialize)(dii)).EndInit();
            // EndInit ends NumericUpDown initialization and applies the deferred range checks.
            // ResumeLayout(false) lowers the suspension count without forcing a layout pass.
            dij.ResumeLayout(false);
            dil.ResumeLayout(false);
            dik.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(djj)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dqc)).EndInit();
            dis.ResumeLayout(false);
            diy.ResumeLayout(false);
            diz.ResumeLayout(false);
            dja.ResumeLayout(false);
            djc.ResumeLayout(false);
            // PerformLayout after ResumeLayout(false) forces the pass that ResumeLayout skipped,
            // so djc's children are arranged now rather than at the next layout request.
            djc.PerformLayout();
            drr.ResumeLayout(false);
            drr.PerformLayout();
            dlv.ResumeLayout(false);
            dji.ResumeLayout(false);
            dji.PerformLayout();
            dlw.ResumeLayout(false);
            dlw.PerformLayout();
            drp.ResumeLayout(false);
            drp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(dna)).EndInit();
            dms.ResumeLayout(false);
            dms.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(dmc)).EndInit();
            dmf.ResumeLayout(false);
            dmf.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(dmk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dmh)).EndInit();
            dmp.ResumeLayout(false);
            dmp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(dmq)).EndInit();
            dmm.ResumeLayout(false);
            dmm.PerformLayout();
            dkb.ResumeLayout(false);
            dkz.ResumeLayout(false);
            dkz.PerformLayout();
            dka.ResumeLayout(false);
            dka.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(dkj)).EndInit();
            dnh.ResumeLayout(false);
            dnt.ResumeLayout(false);
            dnt.PerformLayout();
            dpb.ResumeLayout(false);
            dpq.ResumeLayout(false);
            dpq.PerformLayout();
            dqz.ResumeLayout(false);
            dqz.PerformLayout();
            drj.ResumeLayout(false);
            drj.PerformLayout();
            dlq.ResumeLayout(false);
            dlq.PerformLayout();
            dix.ResumeLayout(false);
            dix.PerformLayout();
            djm.ResumeLayout(false);
            djm.PerformLayout();
            djs.ResumeLayout(false);
            doj.ResumeLayout(false);
            doj.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(dpu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dpw)).EndInit();
            doq.ResumeLayout(false);
            doq.PerformLayout();
            doo.ResumeLayout(false);
            doo.PerformLayout();
            djt.ResumeLayout(false);
            djt.PerformLayout();
            dnj.ResumeLayout(false);
            dnj.PerformLayout();
            dqg.ResumeLayout(false);
            dqg.PerformLayout();
            dke.ResumeLayout(false);
            dke.PerformLayout();
            dny.ResumeLayout(false);
            dny.PerformLayout();
            dpy.ResumeLayout(false);
            dpy.PerformLayout();
            dlt.ResumeLayout(false);
            dlt.PerformLayout();
            dsl.ResumeLayout(false);
            dsl.PerformLayout();
            dju.ResumeLayout(false);
            dju.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(djz)).EndInit();
            dkv.ResumeLayout(false);
            dkv.PerformLayout();
            dpd.ResumeLayout(false);
            dpd.PerformLayout();
            dpl.ResumeLayout(false);
            dpl.PerformLayout();
            drz.ResumeLayout(false);
            drz.PerformLayout();
            dky.ResumeLayout(false);
            dky.PerformLayout();
            dld.ResumeLayout(false);
            dle.ResumeLayout(false);
            dlf.ResumeLayout(false);
            dlf.PerformLayout();
            dlj.ResumeLayout(false);
            dlj.PerformLayout();
            dnu.ResumeLayout(false);
            dnu.PerformLayout();
            dnf.ResumeLayout(false);
            dnf.PerformLayout();
            // The page is resumed last, after every container beneath it.
            this.ResumeLayout(false);
            // This final PerformLayout arranges the page's own docked and anchored children once,
            // now that every nested container has been resumed.
            this.PerformLayout();
        }
    }
}
#pragma warning restore 0618
