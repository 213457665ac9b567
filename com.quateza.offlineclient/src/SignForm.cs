/*
 * Modal dialog that collects a signature for one signature field, either handwritten on a hosted
 * ActiveX pad, as a certificate picked in a certificate browser, or both in sequence. The caller
 * assigns FieldDetails, which fills and may lock the signer name, chooses and may lock the method,
 * and sets the authenticate box; each method selection switches which input control is visible.
 * When the pad reports completion, the signature can be checked against a verification web service
 * before OK is enabled. After an OK result the caller reads SignMethod, Certificate, Signature and
 * the signer, location and reason texts.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;


using com.quateza.offlineclient.DataTypes;
using com.quateza.offlineclient.MultiLingualism;
using com.quateza.offlineclient.Properties;
using com.quateza.WinForms.Buttons;
using Pelleren;
using log4net;
using com.quateza.offlineclient.Utils;

namespace com.quateza.offlineclient {
	/// <summary>
	/// Screen to capture a signature
	/// </summary>
	public partial class SignForm : Form
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(SignForm));
		/// <summary>
		/// Assigned in UISetSignMethod only when a method value was found, then overwritten by
		/// every method selection change and again by the OK handler.
		/// </summary>
		public SIGN_METHOD SignMethod
		{
			get 
			{
				return signMethod;
			}

		}
		

		/// <summary>
		/// Set by a non-null browser selection, replaced with the browser's current certificate on
		/// OK, and cleared on Cancel.
		/// </summary>
		public X509Certificate2 Certificate
		{
			get 
			{
				
				return this.certificate;
			}
		}
		
		/// <summary>
		/// Only assigned after a non-empty pad capture, and for BIOMETRIC_IDENTITY only when
		/// validation passed; it stays null for a certificate-only signature.
		/// </summary>
		public Signature Signature
		{
			get 
			{
				return this.signature;
			}
		}

		public string SignerName
		{
			get 
			{ 
				return textBoxSigner.Text;
			}
		}
		public string SigningLocation
		{
			get 
			{
				return textBoxLocation.Text;
			}
		}
		public string SigningReason
		{
			get 
			{ 
				return comboBoxReason.Text;
			}
		}

		private SIGN_METHOD signMethod;
		private Signature signature;
		private X509Certificate2 certificate;
		
		
		//current sigfield that is about to be signed
		private SigFieldDetails fieldDetails;
		public SigFieldDetails FieldDetails
		{
			get
			{
				return fieldDetails;
			}
			// The value must not be null, because its UID is read at once. The method must be set
			// before the authenticate box, because UISetSignMethod also decides whether that box
			// is enabled.
			set
			{
				fieldDetails = value;
				// A field that already carries a UID fixes the signer name, so a later certificate
				// selection cannot overwrite it.
				if (fieldDetails.UID != "")
				{
					textBoxSigner.Text = fieldDetails.UID;
					textBoxSigner.ReadOnly = true;
				}
				UISetSignMethod();
				UIIsBiometric();
			}
		}

        public SignForm()
        {
			
            InitializeComponent();
			ComboBoxNameMapping.FillComboBoxWithItems(comboBoxMethod, false);
			// Selecting a certificate is what enables OK for certificate signing, because the
			// designer starts OK disabled.
			certificateBrowser.OnCertSelected += new EventHandler<com.quateza.offlineclient.DataTypes.EventArgs<System.Security.Cryptography.X509Certificates.X509Certificate2>>(certificateBrowser_OnCertSelected);
        }

		void certificateBrowser_OnCertSelected(object sender, EventArgs<System.Security.Cryptography.X509Certificates.X509Certificate2> e)
		{
			// Null selections are ignored, so the previous certificate and OK state remain.
			if (e.Value != null)
			{
				certificate = e.Value;
				buttonOk.Enabled = true;
				if (!textBoxSigner.ReadOnly)
				{
					// The signer name defaults to the certificate's common name only while the
					// user may still edit it.
					textBoxSigner.Text = Utils.Utils.GetCommonName(certificate.SubjectName);
				}
			}
		}
		private void UISetSignMethod()
		{
			// The field's own "SM" property is the first candidate. A configured default that is
			// non-null, non-empty and not "Ask" overrides it, but only for fields without a UID.
			// For example, with UID "" and a default of "Ask", the field's SM is used, and if that
			// is missing, biometric is preselected with the combo left editable.
			object objMethod = fieldDetails.Raw_Property["SM"];
			// The authenticate box can be changed only on fields without a UID.
			checkBoxAuthenticate.Enabled = false;
			//if not digisigned try and use the users current preference
			if (fieldDetails.UID == "")
			{

				checkBoxAuthenticate.Enabled = true;
				if (Program.CONFIG.configValues.defaultSigningMethod != null && !Program.CONFIG.configValues.defaultSigningMethod.Equals(string.Empty) && !Program.CONFIG.configValues.defaultSigningMethod.Equals("Ask"))
				{
					objMethod = Program.CONFIG.configValues.defaultSigningMethod;
				}
			}

			if (objMethod != null)
			{
				this.signMethod = DataTypes.SignMethod.GetSignMethod(objMethod);
				// A concrete method is shown but locked, so the user cannot switch to another one.
				if (this.SignMethod != SIGN_METHOD.ASK)
				{
					ComboBoxNameMapping.SetComboBoxSelection(comboBoxMethod, this.SignMethod);
					comboBoxMethod.Enabled = false;
				}
				else//the user may choose, biometric is preselected
				{
					ComboBoxNameMapping.SetComboBoxSelection(comboBoxMethod, SIGN_METHOD.BIOMETRIC);
					comboBoxMethod.Enabled = true;
				}

			}
			else
			{
				// With no method on the field, a configured default other than "Ask" is selected
				// and locked; otherwise biometric is preselected and the user may change it.
				if (Program.CONFIG.configValues.defaultSigningMethod != null && !Program.CONFIG.configValues.defaultSigningMethod.Equals(string.Empty) && !Program.CONFIG.configValues.defaultSigningMethod.Equals("Ask"))
				{
					ComboBoxNameMapping.SetComboBoxSelection(comboBoxMethod, DataTypes.SignMethod.GetSignMethod(Program.CONFIG.configValues.defaultSigningMethod));
					comboBoxMethod.Enabled = false;
				}
				else
				{
					ComboBoxNameMapping.SetComboBoxSelection(comboBoxMethod, SIGN_METHOD.BIOMETRIC);
					comboBoxMethod.Enabled = true;
				}


			}
		}

		private void UIIsBiometric()
		{
			// The checked state decides whether axSigctrl_SignatureComplete calls the verification
			// service.
			SignerProperty signerProperty = fieldDetails.signerProperties();
			if (signerProperty.Authenticate)
			{
				checkBoxAuthenticate.Checked = true;
			}
			else
			{
				checkBoxAuthenticate.Checked = false;
			}
			
		}

		private void Signbutton_Click(object sender, EventArgs e)
		{
			// Hides the previous result and blocks a second capture until SignatureComplete
			// enables Sign again.
			panelValidationResult.Visible = false;
			btnSign.Enabled = false;
			axSigCtrl.Focus();
			axSigCtrl.CollectSignature();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			certificate = null;
		
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			// Reads the method from the combo and the certificate from the browser, not from
			// cached values. A non-empty signer name is written back into the field's UID.
			signMethod = ((ComboBoxNameMapping)comboBoxMethod.SelectedItem).SignMethod;
			certificate = certificateBrowser.Certificate;
			if (textBoxSigner.Text != "")
			{
				fieldDetails.UID = textBoxSigner.Text;
			}
			this.DialogResult = DialogResult.OK;

		}

		private void comboBoxMethod_SelectedIndexChanged(object sender, EventArgs e)
		{

			panelValidationResult.Visible = false;


			signMethod = ((ComboBoxNameMapping)comboBoxMethod.SelectedItem).SignMethod;
			// Biometric methods show the pad and the Sign button. DIGISIGN shows only the browser,
			// where OK depends on a certificate being selected.
			switch (this.signMethod)
			{
				case SIGN_METHOD.BIOMETRIC:
				case SIGN_METHOD.BIOMETRIC_IDENTITY:
					certificateBrowser.Visible = false;
					axSigCtrl.Visible = true;
					btnSign.Enabled = true;
					btnSign.Visible = true;
					checkBoxAuthenticate.Visible = true;
					break;
				case SIGN_METHOD.DIGISIGN:
					axSigCtrl.Visible = false;
					certificateBrowser.Visible = true;
					btnSign.Enabled = false;
					btnSign.Visible = false;
					checkBoxAuthenticate.Visible = false;
					break;
				default:
					log.Error("unknown signMethod: " + signMethod);
					break;
			}
		}

		
		private void axSigctrl_SignatureComplete(object sender, System.EventArgs e)
		{
			try
			{
				

				// Stays true when authentication is off, so an unverified capture can still enable
				// OK.
				bool validationok = true;
				
				panelValidationResult.Visible = false;
				labelPellerenMessage.Text = "";
				
				// The failure style is preset, and only validation_ok replaces it with the success
				// style.
				labelPellerenMessage.ForeColor = Color.Red;
				pictureBoxPellerenResult.Image = Resources.Cancel;
				
				//perform the authentication
				if (checkBoxAuthenticate.Checked)
				{
					log.Debug("Start try authenticate the signature");
					// Any result other than validation_ok leaves this false. An enum value not
					// listed below leaves the message empty.
					validationok = false;
					PellerenServer.PellerenService pellerenService = new PellerenServer.PellerenService();
					// The service's own URL is kept unless a non-empty URL is configured.
					if (Program.CONFIG.configValues.biometricServerURL != null && Program.CONFIG.configValues.biometricServerURL.Length > 0)
					{
						pellerenService.Url = Program.CONFIG.configValues.biometricServerURL;
					}
					
					PellerenServer.VALIDATION_RESULTS validationRes = pellerenService.VerifySignature(textBoxSigner.Text, axSigCtrl.SignatureString, 1);
					log.Debug("Verification result is: "+validationRes.ToString());
					switch (validationRes)
					{
						case PellerenServer.VALIDATION_RESULTS.validation_ok:	//everything ok! signature successfully verified
							labelPellerenMessage.ForeColor = Color.Green;
							labelPellerenMessage.Text = MultiLingualism.MultiLingualism.GetString(this.GetType(), "INFO_ValidationSuccess");
							pictureBoxPellerenResult.Image = Resources.Check;
							validationok = true;
							break;
						case PellerenServer.VALIDATION_RESULTS.validation_rejected:	//signature was compared to the signature database and its found to be rejected. 
							labelPellerenMessage.Text = MultiLingualism.MultiLingualism.GetString(this.GetType(), "INFO_ValidationFailed");
							break;
						case PellerenServer.VALIDATION_RESULTS.validation_cantfindserver:	//Pelleren-Webservice Server cannot be reached
						case PellerenServer.VALIDATION_RESULTS.validation_timeout:			//Communication with the Pelleren-Webservice Server timed out
							labelPellerenMessage.Text = MultiLingualism.MultiLingualism.GetString(this.GetType(), "ERROR_ServerNotAvailable");
							log.Error("Unable to reach pelleren server with url: " + pellerenService.Url);
							break;
						case PellerenServer.VALIDATION_RESULTS.validation_error:				//error validating signature
							labelPellerenMessage.Text = MultiLingualism.MultiLingualism.GetString(this.GetType(), "ERROR_PellerenValidation");
							break;
						case PellerenServer.VALIDATION_RESULTS.validation_parameter_error:   //parameter error during usage error 
							labelPellerenMessage.Text = MultiLingualism.MultiLingualism.GetString(this.GetType(), "ERROR_PellerenParameter");
							break;
						case PellerenServer.VALIDATION_RESULTS.profile_not_ready:            // Profile is not enrolled, no signature verification possible.
							labelPellerenMessage.Text = MultiLingualism.MultiLingualism.GetString(this.GetType(), "WARNING_PellerenEnrollment");
							break;
					}
					
					panelValidationResult.Visible = true;
					log.Debug("Finished authenticate signature");

				}

				// The raw pad string is wrapped as is. Other methods, such as DIGISIGN, fall
				// through the switch below without effect.
				Pelleren.Signature sig = new Pelleren.Signature();
				sig.SignatureString = axSigCtrl.SignatureString;
				switch (signMethod)
				{
					case SIGN_METHOD.BIOMETRIC:
						{

							// An empty capture closes the whole dialog with Cancel rather than
							// letting the user retry.
							if (sig.SignatureString != "")
							{
								this.signature = sig;
								// When verification fails, OK stays disabled while Sign is enabled
								// again, so the user can sign once more.
								buttonOk.Enabled = validationok;
								btnSign.Visible = true;
								btnSign.Enabled = true;
							}
							else//not a valid signature? re enable the signing control
							{
								btnSign.Enabled = true;
								this.DialogResult = DialogResult.Cancel;
							}
							
						}
						break;
					case SIGN_METHOD.BIOMETRIC_IDENTITY:
						{//2 step sign the first step was collecting a biometric signature the second step will be to pick a digital ID
							btnSign.Visible = true;
							btnSign.Enabled = true;
							if (validationok)
							{
								if (sig.SignatureString != "")
								{
									this.signature = sig;
									buttonOk.Enabled = false;
									btnSign.Visible = false;
									axSigCtrl.Visible = false;
									certificateBrowser.Visible = true;
								}
								else//not a valid signature? re enable the signing control
								{
									btnSign.Enabled = validationok;
									this.DialogResult = DialogResult.Cancel;
								}

								
							}
						}
						break;
				}
				
			}
			catch(Exception ex)
			{
				// Any exception, whatever its cause, shows the server-unavailable text and enables
				// Sign again, while OK keeps its previous state.
				labelPellerenMessage.Text = MultiLingualism.MultiLingualism.GetString(this.GetType(), "ERROR_ServerNotAvailable");
				btnSign.Enabled = true;
				panelValidationResult.Visible = true;
				log.Error("troubles capturing the signature.", ex);
			}
			
			
		
		}
	}
}
