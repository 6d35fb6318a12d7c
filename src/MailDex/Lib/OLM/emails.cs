namespace MailDex.Lib.OLM {
	using System;
	using System.Xml.Serialization;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
	public class emails {
		
		private emailsEmail[] emailField;
		
		private string spaceField;
		
		private string elementCountField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("email", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public emailsEmail[] email {
			get {
				return this.emailField;
			}
			set {
				this.emailField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.w3.org/XML/1998/namespace")]
		public string space {
			get {
				return this.spaceField;
			}
			set {
				this.spaceField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
		public string elementCount {
			get {
				return this.elementCountField;
			}
			set {
				this.elementCountField = value;
			}
		}
	}
}
