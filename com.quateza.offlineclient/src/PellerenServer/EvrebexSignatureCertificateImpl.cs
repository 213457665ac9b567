using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace com.quateza.offlineclient.PellerenServer {
    [XmlType(Namespace = "http://pelleren.com/")]
    [GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    public class PELLEREN_SYSPARAMS {

        private int thresholdAField;

        private int thresholdBField;

        private int allowAutoEnrollField;

        public int ThresholdA {
            get {
                return this.thresholdAField;
            }
            set {
                this.thresholdAField = value;
            }
        }

        public int ThresholdB {
            get {
                return this.thresholdBField;
            }
            set {
                this.thresholdBField = value;
            }
        }

        public int AllowAutoEnroll {
            get {
                return this.allowAutoEnrollField;
            }
            set {
                this.allowAutoEnrollField = value;
            }
        }
    }

    [XmlType(Namespace = "http://pelleren.com/")]
    [GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    public class LICENSE_DATA {

        private PELLEREN_RESULT resField;

        private int maxUserField;

        private System.DateTime notBeforeField;

        private System.DateTime notAfterField;

        private string serverNameField;

        private int checkLicenseResultField;

        public PELLEREN_RESULT res {
            get {
                return this.resField;
            }
            set {
                this.resField = value;
            }
        }

        public int MaxUser {
            get {
                return this.maxUserField;
            }
            set {
                this.maxUserField = value;
            }
        }

        public System.DateTime notBefore {
            get {
                return this.notBeforeField;
            }
            set {
                this.notBeforeField = value;
            }
        }

        public System.DateTime notAfter {
            get {
                return this.notAfterField;
            }
            set {
                this.notAfterField = value;
            }
        }

        public string ServerName {
            get {
                return this.serverNameField;
            }
            set {
                this.serverNameField = value;
            }
        }

        public int CheckLicenseResult {
            get {
                return this.checkLicenseResultField;
            }
            set {
                this.checkLicenseResultField = value;
            }
        }
    }

    [XmlType(Namespace = "http://pelleren.com/")]
    [GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    public class PKCS7Result {

        private PELLEREN_RESULT statusField;

        private byte[] pkcs7Field;

        public PELLEREN_RESULT status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
        public byte[] pkcs7 {
            get {
                return this.pkcs7Field;
            }
            set {
                this.pkcs7Field = value;
            }
        }
    }

    [XmlType(Namespace = "http://pelleren.com/")]
    [GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    public class RubberStampResult {

        private byte[] rubberStampField;

        private int idField;

        private string nameField;

        [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
        public byte[] RubberStamp {
            get {
                return this.rubberStampField;
            }
            set {
                this.rubberStampField = value;
            }
        }

        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }

    [XmlType(Namespace = "http://pelleren.com/")]
    [GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    public class REP_CERTIFICATE {

        private PELLEREN_RESULT resultField;

        private string ownerField;

        private string publickeyField;

        private System.Guid serial_numberField;

        private long timeField;

        private uint expirytimeField;

        private string algorithem_descField;

        private long keylengthField;

        private string issuerField;

        private byte[] digitalSignatureField;

        public PELLEREN_RESULT result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }

        public string owner {
            get {
                return this.ownerField;
            }
            set {
                this.ownerField = value;
            }
        }

        public string publickey {
            get {
                return this.publickeyField;
            }
            set {
                this.publickeyField = value;
            }
        }

        public System.Guid serial_number {
            get {
                return this.serial_numberField;
            }
            set {
                this.serial_numberField = value;
            }
        }

        public long time {
            get {
                return this.timeField;
            }
            set {
                this.timeField = value;
            }
        }

        public uint expirytime {
            get {
                return this.expirytimeField;
            }
            set {
                this.expirytimeField = value;
            }
        }

        public string algorithem_desc {
            get {
                return this.algorithem_descField;
            }
            set {
                this.algorithem_descField = value;
            }
        }

        public long keylength {
            get {
                return this.keylengthField;
            }
            set {
                this.keylengthField = value;
            }
        }

        public string issuer {
            get {
                return this.issuerField;
            }
            set {
                this.issuerField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
        public byte[] digitalSignature {
            get {
                return this.digitalSignatureField;
            }
            set {
                this.digitalSignatureField = value;
            }
        }
    }

    [XmlType(Namespace = "http://pelleren.com/")]
    [GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    public class USER_INFO {

        private string x509Field;

        private string fullnameField;

        private string userIdField;

        private string passwordField;

        public string X509 {
            get {
                return this.x509Field;
            }
            set {
                this.x509Field = value;
            }
        }

        public string fullname {
            get {
                return this.fullnameField;
            }
            set {
                this.fullnameField = value;
            }
        }

        public string UserId {
            get {
                return this.userIdField;
            }
            set {
                this.userIdField = value;
            }
        }

        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
    }
}
