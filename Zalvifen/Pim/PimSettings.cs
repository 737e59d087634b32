/*
 * Keeps application preferences as an XML-serialized object, stored compressed and Base64-encoded
 * in one user setting string. The static constructor loads the shared Default instance once. Save
 * writes the current state back through the same codec and persists the settings store. If the
 * setting is empty, or decoding or deserialization fails, Default becomes a fresh instance with
 * the field defaults below.
 */
namespace Zalvifen.Pim {
	using System;
	using System.Xml;
	using System.Security.Cryptography;
	using System.Reflection;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using System.Xml.Serialization;
	using Systr = System.Text.RegularExpressions;
	using Zalvifen;
	
	[Obfuscation(Exclude=true)]
	public class PimSettings
	{
	    public DateTime? lastSync ;
	    public DateTime? ieSync;
	    public DateTime? ffSync;
		static 	PimSettings defaultSettings;
	    static PimSettings()
    	{
    		try
    		{
				if (!string.IsNullOrEmpty(Properties.Settings.Default.pimSettings))
				{
					var str=ValueCodec.DecompressFromBase64(Properties.Settings.Default.pimSettings);
		    		XmlSerializer serializer = new XmlSerializer(typeof(PimSettings));
			        defaultSettings = (PimSettings)serializer.Deserialize(XmlStringReader.ToXmlReader(new XmlStringReader(str)));
				}
    		}
    		catch{}
    		finally
    		{
    			// Runs whether loading succeeded or not, so Default is never null.
    			if(defaultSettings==null) defaultSettings=new PimSettings() ;
    		}
    		
    	}
    	
    	public bool idlelock= true ;
    	public uint idlelockinterval=15;
    	public bool createfolderquickly= true ;
    	
		public int maxmrmitems = 100; 
        public bool alwaysopenfilelink = false; 
        public bool alwayssavefilelink=false ;
        public string fontFamilyName = "Tahoma";
        /// <summary>
        /// Only fontFamilyName is persisted; this field is rebuilt from it on first read.
        /// </summary>
        private Font font = null;
        public Color defaultbackcolor = SystemColors.InactiveCaptionText;
        public System.Drawing.Size pimWinSize=new System.Drawing.Size(728,497);
        public bool folderListHidden=false;
        public bool dataListHidden=false;
        public int navBarSplitterPos=240;
        public int mainSplitterPos=180;
        public bool alwaysaskforfileclick=true;
        public bool listLVViewbynumber= true;

        public bool listLVViewbydate = false;
    	/// <summary>
    	/// Excluded from XML; after a reload the font comes back as 11 World units in the saved
    	/// family, with no other size or style.
    	/// </summary>
    	[XmlIgnore]
    	public Font Font
    	{
    		get
    		{
		    	if(font==null)
		    		font= new Font(this.fontFamilyName ,11f,GraphicsUnit.World);
		    	return font;
    		}
    		set
    		{
    			// The value must not be null, since its family name is read to keep fontFamilyName
    			// in step for Save.
    			this.font=value;
    			this.fontFamilyName=font.FontFamily.Name;
    		}
    	}
        public uint numDaysForLVView = 7 ;
        
        public bool verifyPwdForEncrypted= true ;
        
        public bool confirmBeforeDelete=true ;

        public bool MinimizeOnClose = false;

        public bool autoSyncIEBookmarks = true;

        public bool autoSyncFFBookmarks = true;

		public PimSettings()
		{}
		
        /// <summary>
        /// Writes every public field and every property not marked XmlIgnore, including the
        /// nullable sync timestamps.
        /// </summary>
        public void WriteXml(XmlWriter xmlwriter)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PimSettings));
            serializer.Serialize(xmlwriter, this);
        }
        
        public void Save()
        {
	        StringXmlWriter writer=new StringXmlWriter();
    		this.WriteXml(writer);
	        string str=writer.ToString();
	        Properties.Settings.Default.pimSettings=ValueCodec.CompressToBase64(str);
	        Properties.Settings.Default.Save();
        }

        public static PimSettings Default
        {
            get
            {
                return defaultSettings;
            }
        }
    }
}
