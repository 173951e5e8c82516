/*
 * Supplies a fixed legal text as HTML for a Xamarin.Forms WebView to show. The markup lives in one
 * static string that is built when the type is first used and shared by every instance. The
 * WebViewSource property wraps that string in a new HtmlWebViewSource each time it is read. The
 * constructor only hands the settings object to the base class, so neither call order nor
 * per-instance state affects what is shown. The displayed text changes only by editing the literal
 * and rebuilding.
 */
using PelveBex.Helpers;
using Xamarin.Forms;

namespace PelveBex.PageModels
{
    /// <summary>
    /// Page model whose only content is the static markup below. Within this class it adds no
    /// commands, no mutable state and no change notifications to what the base class provides, so
    /// the text a page shows is fixed once it has read the property.
    /// </summary>
    public class TermsAndConditionsPageModel : AppStateAwareBasePageModel
    {
        /// <summary>
        /// Hands the settings object to the base constructor and keeps no reference of its own.
        /// Nothing in this class reads the settings, so any use of them happens in the base class.
        /// </summary>
        public TermsAndConditionsPageModel(ISettings settings) : base(settings) {
        }

        /// <summary>
        /// Get-only property of type HtmlWebViewSource, which is a WebViewSource, so it can be
        /// assigned to a WebView's Source. No setter exists, so the content cannot be replaced from
        /// outside.
        /// </summary>
        public HtmlWebViewSource WebViewSource {
            get {
                // Each read creates a new source object around the same shared string. Two reads
                // therefore return different objects with identical Html, and the markup itself is
                // never copied or rebuilt. BaseUrl is left unset, so the web view has no base
                // address for relative paths. Only absolute references in the markup, such as the
                // logo image, can load, and only when the device can reach their host.
                return new HtmlWebViewSource {
                    Html = _html
                };
            }
        }

        /// <summary>
        /// A static readonly field is initialised before the type is first used, so declaring it
        /// below the property that reads it is harmless. The @ verbatim literal keeps line breaks
        /// and backslashes as written. Inside it a double quote must be written twice, which is why
        /// every HTML attribute uses single quotes. The markup holds two sections, each a
        /// definition list. Each dt holds a number typed by hand, an &amp;nbsp;, and an inline
        /// heading, with the clause text in dd. Inserting a clause means renumbering the clauses
        /// after it and updating any text that cites a clause number, such as "this clause 17".
        /// </summary>
        private static readonly string _html =
@"
<html>
    <body style='font-family:sans-serif; margin:0;'>
      <div style='background-color:#efeff4; color:#6d6d72; margin:0; padding:10px;'>
          <h4>Terms and Conditions</h4>
          
          <h4>Terms for Users in New Zealand</h4>

          <dl>
              <dt>1.&nbsp;<h4 style='display:inline'>Date of User Terms</h4></dt>
              <dd>These User Terms were last dated 12 December 2017.</dd>
              <dt>2.&nbsp;<h4 style='display:inline'>Parties</h4></dt>
              <dd>The My PelveBex App (App) is owned, and operated, by PelveBex Online Limited (we, us, our).<br />
                  In these User Terms, you and your mean the person that is registered to use the Service.
              </dd>
              <dt>3.&nbsp;<h4 style='display:inline'>Bound by User Terms</h4></dt>
              <dd>Your registration to use the App and, through the App, the Service constitutes your confirmation that you are authorised to, and do, accept and agree to be bound by these User Terms setting out the terms of your access to, and use of, the App and the Service.<br />
                  These User Terms form a legally binding contract between you and us once you accept them as part of the registration process.<br />
                  Subject to New Zealand law, these User Terms record the entire agreement relating to your use of the App and the Service.<br />
              </dd>
              <dt>4.&nbsp;<h4 style='display:inline'>Service Description</h4></dt>
              <dd>We provide an online Web application to Vendors and a mobile App to Customers that together comprise a platform for creating online stores, that:<br />
                  <ol type='a'>
                      <li>identify the Vendor's goods and services for sale using MHB Web application, and</li>
                      <li>facilitate the Customer's payment for those goods and services using the App.</li>
                  </ol>
              </dd>
              <dt>5.&nbsp;<h4 style='display:inline'>Licence to use</h4></dt>
              <dd>We grant to you a non-exclusive, non-transferable right to use the App and the Service solely to the extent set out in these User Terms.  Other than expressly set out in these User Terms, we (and any third parties) are not granting to you any intellectual property rights.</dd>
              <dt>6.&nbsp;<h4 style='display:inline'>Access to Service</h4></dt>
              <dd>Your access to the Service is through the App.  You need to download the App.<br />
                  You are responsible for providing a secure internet or wireless access and for ensuring that your device meets all the necessary technical specifications to enable your access to, and use of, the Service.
              </dd>
              <dt>7.&nbsp;<h4 style='display:inline'>Changes</h4></dt>
              <dd>We may change these User Terms, the App or the Service from time to time.<br />
                  If we change these User Terms, the App or the Service, we will notify you upon your first use of the App or the Service following that change.<br />
                  If you continue to use the App or the Service after that notice, that will constitute your acceptance of the latest version of these User Terms.<br />
              </dd>
              <dt>8.&nbsp;<h4 style='display:inline'>Cancellation: HBO / User</h4></dt>
              <dd>We may cease providing the Service to you at any time.  We will notify you as soon as possible of our decision to cease providing the Service to you.<br />
                  You may cease using the App or the Service at any time.<br />
                  If we consider that:<br />
                  <ol type='a'>
                      <li>you have not complied with these User Terms;</li>
                      <li>your log-in ID has been disclosed to an unauthorised person; or</li>
                      <li>there is a risk to the security or integrity of the Service,</li>
                  </ol>
                  we may disable your log-in ID.<br />
                  If you breach any of these User Terms, your rights under these User Terms are terminated.
              </dd>
              <dt>9.&nbsp;<h4 style='display:inline'>Risk/Responsibility</h4></dt>
              <dd>
                  <dl>
                      <dt>a.&nbsp;<h5 style='display:inline'>As is</h5></dt>
                      <dd>We provide the App and the Service to you <em>as is</em>.</dd>
                      <dt>b.&nbsp;<h5 style='display:inline'>As available</h5></dt>
                      <dd>We provide the Service to you as, and when, it is available.  We do not make any commitment to you that the Service will be available for your use at any time or even from time to time.</dd>
                      <dt>c.&nbsp;<h5 style='display:inline'>User risk</h5></dt>
                      <dd>Your use of the App and the Service is solely at your risk.</dd>
                      <dt>d.&nbsp;<h5 style='display:inline'>No warranties</h5></dt>
                      <dd>Subject to any warranties implied by law or that otherwise may apply, we do not warrant that:<br />
                          <ol type='i'>
                              <li>the App or the Service will meet your specific requirements (regardless of whether you tell us of those specific requirements)</li>
                              <li>the App or the Service will be uninterrupted, timely, secure or error free, accurate or reliable</li>
                              <li>any errors in the App or the Service will be corrected</li>
                              <li>any goods or services that you purchase using the App will meet your requirements.</li>
                          </ol>
                          To the maximum extent permitted by law, we exclude any warranties that may be implied or that otherwise may apply to our provision of the App or the Service to you.
                      </dd>
                      <dt>e.&nbsp;<h5 style='display:inline'>Limited liability: not consequential/indirect loss + cap</h5></dt>
                      <dd><h5>Us</h5>
                          We will not be liable to you for any indirect or consequential loss you may incur in connection with your use of the App or the Service or from our breach of these User Terms.<br />
                          In any event, our maximum liability to you in connection with your use of the App or the Service or from our breach of these User Terms is limited to NZ$10.<br />
                          <h5>You</h5>
                          You will not be liable to us for any indirect or consequential loss we may incur in connection with your use of the App or the Service or from your breach of these User Terms.<br />
                          In any event, other than in respect of a breach of our intellectual property rights, your maximum liability to us in connection with your use of the App or the Service or from your breach of these User Terms is limited to NZ$10.
                      </dd>
                      <dt>f.&nbsp;<h5 style='display:inline'>User security of account + password</h5></dt>
                      <dd>You must:
                          <ol type='i'>
                              <li>treat your log-in ID (username and password) as confidential and not reveal it to anyone else or allow any unauthorised person to use your log-in ID</li>
                              <li>notify us if you become aware that any unauthorised person has become aware of your log-in ID.</li>
                          </ol>
                          Unless you have notified us that there is a risk of unauthorised use of your log-in ID, we will treat any activities that occur using that log-in ID as being authorised activities carried out by you or on your behalf.
                      </dd>
                      <dt>g.&nbsp;<h5 style='display:inline'>Comply with user instructions</h5></dt>
                      <dd>You must comply with our user instructions.<br />
                          We may update our user instructions and will notify you when we do so.
                      </dd>
                  </dl>
              </dd>
              <dt>10.&nbsp;<h4 style='display:inline'>Permitted use: lawful/proper/reasonable</h4></dt>
              <dd>You may only use the App and the Service in New Zealand and for lawful purposes.<br />
                  You must not:<br />
                  <ol type='a'>
                      <li>copy, modify, translate or otherwise create derivative works from any part of, or reverse engineer any part of the App or attempt to do so or assist anyone else to do so</li>
                      <li>copy any part of the App except as permitted by these User Terms and to the extent that copying occurs automatically in the normal course of you accessing the App and the Service</li>
                      <li>interfere with, or disrupt the provision of the Service or its use by anyone else</li>
                      <li>use the App to store or transmit any malicious code or harmful programs designed to adversely affect the operation of any computer software, hardware or network</li>
                      <li>attempt to gain unauthorised access to the App, the server on which MHB is stored or any server, computer or database connected to MHB</li>
                      <li>create links to the MHB website from any other website without our written consent.</li>
                  </ol>
              </dd>
              <dt>11.&nbsp;<h4 style='display:inline'>Intellectual property</h4></dt>
              <dd>
                  <dl>
                      <dt><h5 style='display:inline'>HBO owned</h5></dt>
                      <dd>We own, or otherwise hold the right to use, all intellectual property rights in respect of:<br />
                          <ol type='i'>
                              <li>the App (including text, graphics, software, images, sound), and</li>
                    <li>our logo <img src = 'https://www.mypelvebex.example/ui/images/logo140x62.png' /></li>
                          </ol>
                      </dd>
                      <dt><h5 style='display:inline'>User licence to HBO to use User data</h5></dt>
                      <dd>You authorise us to use your name, contact details and the details of the goods you wish to purchase from a vendor for the purposes of providing the Service.  This includes providing details of the transaction to the payment provider accessed through the App to facilitate the purchase, sending details of the purchase to the vendor and sending to you a receipt for the purchase.</dd>
                  </dl>
              </dd>
              <dt>12.&nbsp;<h4 style='display:inline'>Embedded third party material/external links</h4></dt>
              <dd>
                  <dl>
                      <dt>a.&nbsp;<h5 style='display:inline'>Own terms</h5></dt>
                      <dd>We may reference, or provide access, (including by way of a link on the App) third-party services (including payment providers), goods, and promotions that utilise, integrate, or provide ancillary services to the Service (Third-Party Service). These Third-Party Services are provided for your convenience only and we do not approve, endorse, or recommend any such Third-Party Service. You access and use any Third-Party Service based on your own evaluation and at your own risk.<br />
                          Your use of a Third-Party Service is:<br />
                          <ol type='i'>
                              <li>subject to that third-party's own terms of use and privacy policies, and</li>
                              <li>not governed by these User Terms.</li>
                          </ol>
                      </dd>
                      <dt>b.&nbsp;<h5 style='display:inline'>No liability</h5></dt>
                      <dd>We have no responsibility to you for your use of any Third-Party Service.  Where a Third-Party Service is provided through a payment provider, those payment providers are:<br />
                          <ol type='i'>
                              <li>solely responsible to you for those payment services (including when you may receive payment and any fees charged to you in connection with that payment), and</li>
                              <li>not our agents.</li>
                          </ol>
                          We have no obligation to provide any maintenance or support services to you in connection with any Third-Party Service.
                      </dd>
                      <dt>c.&nbsp;<h5 style='display:inline'>POLI&trade;</h5></dt>
                      <dd>If you choose to make a payment using POLi&trade;, your downloading, installation and use of any POLi&trade; Software, and your use of any  POLi&trade; Service, are subject to any POLi&trade; Terms and Conditions.<br />
                          By downloading any POLi&trade; Software or using any POLi&trade; Service, you agree to be bound by any POLi&trade; Terms and Conditions.<br />
                          You authorise us to communicate any data required to facilitate a payment to you using POLi&trade;.
                      </dd>
                      <dt>d.&nbsp;<h5 style='display:inline'>Stripe</h5></dt>
                      <dd>If you choose to make a payment using Stripe, any Stripe software you may need to download, install and use and your use of the Stripe payment service, will be subject any Stripe terms and conditions.<br />
                          By downloading any such software or using the Stripe payment service, you agree to be bound by any Stripe terms and conditions.<br />
                          You authorise us to perform the platform services required by Stripe, and otherwise communicate any data, required to facilitate payment to you by the vendor using Stripe.
                      </dd>
                  </dl>
              </dd>
              <dt>13.&nbsp;<h4 style='display:inline'>Fees</h4></dt>
              <dd>We do not charge a fee for your use of MHB and our provision of the Service.<br />
                  Your use of a Third-Party Service may involve your payment of a fee to the provider of that Third-Party Service.
              </dd>
              <dt>14.&nbsp;<h4 style='display:inline'>General</h4></dt>
              <dd>
                  <dl type='a'>
                      <dt><h5 style='display:inline'>No User transfer / HBO transfer</h5></dt>
                      <dd>You may not transfer your rights or obligations under this licence.<br />
                          We may transfer any of our rights or obligations in connection with MHB and these User Terms to a third party (where we have reasonably determined that the third party has the ability to discharge all of the obligations being transferred).
                      </dd>
                      <dt><h5 style='display:inline'>Subcontractors</h5></dt>
                      <dd>We may use subcontractors to perform our obligations under these User Terms (and, if we do so, we remain liable for their performance in accordance with these User Terms as if we performed those obligations).</dd>
                      <dt><h5 style='display:inline'>Severability</h5></dt>
                      <dd>If any term in these User Terms is declared to be invalid, unenforceable or illegal, all the other terms will remain in full force apart from that term which will be deemed to be deleted.</dd>
                      <dt><h5 style='display:inline'>Waiver</h5></dt>
                      <dd>No waiver by either you or us of rights under these User Terms is effective unless it is in writing.</dd>
                      <dt><h5 style='display:inline'>NZ law + courts</h5></dt>
                      <dd>These User Terms are subject to New Zealand law and any dispute between the parties about the App, the Service or these User Terms will be resolved by New Zealand courts.</dd>
                      <dt><h5 style='display:inline'>Additional features will have own terms</h5></dt>
                      <dd>If we offer additional features, we may also specify additional terms to apply to those features.  We will make those additional terms available with those additional features and, if you use those additional features, those additional terms will apply to your use.</dd>
                      <dt><h5 style='display:inline'>Notices/communications</h5></dt>
                      <dd>If you want to contact us (to ask questions, make a complaint, make a claim about the App, the Service, or otherwise) please do so using the following details:<br />
                          PelveBex Online Limited:<br />
                          Email: info@shopfront.example<br />
                          Telephone: +64 0 000 0000<br />
                          Address: PO Box 1, Sampletown 0000<br />
                      </dd>
                  </dl>
              </dd>
              <dt>15.&nbsp;<h4 style='display:inline'>If a business, Consumer Guarantees Act 1993 can be excluded</h4></dt>
              <dd>You acknowledge that, if you are using the App and the Service for the purposes of a business the Consumer Guarantees Act 1993 does not apply.</dd>
              <dt>16.&nbsp;<h4 style='display:inline'>Privacy Policy</h4></dt>
              <dd>This Privacy Policy explains how we collect, store, use and share your data, in the context of the App and our providing the Service to you.<br />
                <dl>
                    <dt>a.&nbsp;<h5 style='display:inline'>What data HBO collects (directly/indirectly)</h5></dt>
                    <dd>In the course of providing the Service to you, we collect the following personal information:
                        <ol type='i'>
                            <li>your name, email address, and password used to access the Service</li>
                            <li>if you choose to make a payment using Stripe, such of your card details (which may be held in a token stored in the App on your device) as are necessary to make payments (but we do not store those details, nor do we transmit those details to our servers).</li>
                        </ol>
                    </dd>
                    <dt>b.&nbsp;<h5 style='display:inline'>What data does HBO not collect</h5></dt>
                    <dd>If you choose to make a payment using POLi&trade;, we do not collect your Internet Banking login information (POLi&trade; undertakes that role), we do not store those details, and we do not transmit those details to our servers.</dd>
                    <dt>c.&nbsp;<h5 style='display:inline'>What HBO does with data</h5></dt>
                    <dd>We use such of your personal information that we hold to provide to you the Service.  This means that we disclose to the payment provider that you choose (POLi&trade; or Stripe) such of your personal information as that payment provider needs to facilitate your payment for the vendor's goods or services that you choose to purchase. <br />
                        We also use that personal information to:
                        <ol type='i'>
                            <li>(on an anonymised basis) carry out market research</li>
                            <li>(on an anonymised basis) improve our customer service, including online services</li>
                            <li>comply with New Zealand law</li>
                            <li>manage our relationship with you and exercise and enforce our rights.</li>
                        </ol>
                    </dd>
                    <dt>d.&nbsp;<h5 style='display:inline'>HBO disclosure of data</h5></dt>
                    <dd>Other than:
                        <ol type='i'>
                            <li>for the uses described above</li>
                            <li>to disclose your personal information in ways permitted by the Privacy Act 1993,</li>
                        </ol>
                        we do not disclose your data to any person.
                    </dd>
                    <dt>e.&nbsp;<h5 style='display:inline'>HBO protection of data: storage/security/transfer</h5></dt>
                    <dd>We treat such of your personal information that we hold as confidential to you.<br />
                        We will take reasonable steps to ensure the security of your personal information.<br />
                        We hold that personal information on servers in Australia.  This means that we transfer your personal information to Australia.  The servers holding that personal information are kept in a controlled environment.  Our means of transfer of that personal information, and its storage are designed to protect the security of that personal information (from loss, misuse, unauthorised access and changes).<br />
                    </dd>
                    <dt>f.&nbsp;<h5 style='display:inline'>Analytics</h5></dt>
                    <dd>When you use the App, we may gather certain information automatically and store it in log files. This information may include internet protocol (IP) addresses, browser type, referring/exit pages, operating system, date/time stamp and clickstream data.<br />
                        If you register for the Service through our website, we may gather certain information automatically and store it in log files. This information may include internet protocol (IP) addresses, browser type, referring/exit pages, operating system, date/time stamp and clickstream data.<br />
                        We may use non-personalized statistics about the use of the App to monitor site traffic, to analyse trends, to gather demographic information about our user base as a whole, to improve the App and the Service. These statistics do not comprise personal information.
                    </dd>
                    <dt>g.&nbsp;<h5 style='display:inline'>Cookies</h5></dt>
                    <dd>If you register for the Service through our website, some pages on the website use 'cookies', which are small files that the site places on your hard drive for identification purposes. These files are used for site registration and customisation so the next time you use the App we can recall your previous selections. Cookies cannot read data on your hard drive.<br />
                        Your web browser may allow you to be notified when you are receiving a cookie, giving you the choice to accept it or not. By not accepting cookies, some pages may not fully function and you may not be able to access certain information on the site.
                    </dd>
                </dl>
              </dd>
              <dt>17.&nbsp;<h4 style='display:inline'>iTunes required terms</h4></dt>
              <dd>If you have downloaded an App from the Apple App Store, the following additional terms in this clause 17 apply<br />
                You acknowledge that:
                <ol type='a'>
                    <li>these User Terms are solely between you and us, and not with Apple</li>
                    <li>we (and not Apple) are solely responsible for the App and its content (subject to these User Terms)</li>
                    <li>Apple has no obligation to furnish any maintenance or support services to you in connection with the App</li>
                    <li>we are solely responsible for providing any maintenance and support services with respect to the App</li>
                    <li>if there is any third party claim that the App or your possession and use of that App infringes that third party's intellectual property rights, we, not Apple, will be solely responsible for the investigation, defense, settlement and discharge of any such intellectual property infringement claim.</li>
                </ol>
                You may only use the App on Apple branded products that you own or control and as permitted by the Usage Rules set out in the App Store Terms of Service (except that the App may be accessed and used by other accounts associated with you via Family Sharing or volume purchasing).<br />
                With respect to warranties about the App:
                <ol type='a'>
                    <li>we are solely responsible for any product warranties, whether express or implied by law, to the extent not effectively disclaimed</li>
                    <li>if there is any failure of the App to conform to any warranty that might be contained or implied into these User Terms, you may notify Apple, and Apple will refund the purchase price (if any) for the App.</li>
                    <li>except for the foregoing, to the maximum extent permitted by applicable law, Apple will have no other warranty obligation whatsoever with respect to the App</li>
                    <li>if you, or any third party have any claims, relating to the App or your possession and/or use of that App, including, but not limited to: (i) product liability claims; (ii) any claim that the App fails to conform to any applicable legal or regulatory requirement; and (iii) claims arising under consumer protection, privacy, or similar legislation, then we (and not Apple) are responsible for addressing such claims.</li>
                </ol>
                You represent and warrant that:
                <ol type='a'>
                    <li>you are not located in a country that is subject to a United States Government embargo, or that has been designated by the United States Government as a “terrorist supporting” country, and</li>
                    <li>you are not listed on any United States Government list of prohibited or restricted parties.</li>
                </ol>
                You must comply with applicable third party terms of agreement when using the App (for example, you must not violate your wireless data service agreement when using the App).<br />
                We and you acknowledge and agree that Apple, and Apple's subsidiaries, are third party beneficiaries of these User Terms, and that, upon your acceptance of these User Terms, Apple will have the right (and will be deemed to have accepted the right) to enforce these User Terms against you as a third party beneficiary thereof. <br />
                All other terms and conditions of these User Terms apply to your use of the App.
              </dd>
          </dl>

<h2>Terms for Users in Australia, Canada, United States of America, and Rest of the World</h2>
        <dl>
            <dt>1.&nbsp;<h4 style='display:inline'>Date of User Terms</h4></dt>
            <dd>These User Terms were last updated on 6 September 2018.  These User Terms set out the terms of your access to, and use of, the App and the Service.  The Service means the My PelveBex service described below.</dd>
            <dt>2.&nbsp;<h4 style='display:inline'>Parties</h4></dt>
            <dd>The My PelveBex mobile app (the App) and the Service is made available, and operated, by My PelveBex Limited (we, us, our) in Australia, Canada, United States of America, and the Rest of the World under licence from the licensor of the App.</dd>
            <dd>In these User Terms, you and your mean the person that is registered to use the Service.</dd>
            <dt>3.&nbsp;<h4 style='display:inline'>Bound by User Terms</h4></dt>
            <dd>Your registration to use, and/or your use of, the App and, through the App, the Service constitutes your confirmation that you are authorised to, and do, accept and agree to be bound by these User Terms.  </dd>
            <dd>These User Terms form a legally binding contract between you and us.</dd>
            <dd>Subject to applicable, law, these User Terms record the entire agreement relating to your use of the App and the Service.</dd>
            <dt>4.&nbsp;<h4 style='display:inline'>Service Description</h4></dt>
            <dd>We provide a Web application (MHB) to vendors of goods and services (Vendors) and the App to prospective purchasers of goods and services like you (Customers) that together comprise a platform for creating online stores, that:</dd>
            <dd>
                <ol type='a'>
                    <li>identify the Vendor’s goods and services for sale using MHB, and</li>
                    <li>facilitate the Customer’s payment for those goods and services using the App.</li>
                </ol>
            </dd>
    <dt>5.&nbsp;<h4 style='display:inline'>Licence to use</h4></dt>
    <dd>We grant to you a non-exclusive, non-transferable right to use the App and the Service solely to the extent set out in these User Terms.  Other than expressly set out in these User Terms, we (and our licensors) are not granting to you any intellectual property rights or any licence to use such rights.  We warrant to you that we have the right to grant to you the right to use the App and the Service solely to the extent set out in these User Terms.</dd>
    <dt>6.&nbsp;<h4 style='display:inline'>Access to Service</h4></dt>
    <dd>Your access to the Service is through the App.  You need to download the App to your device.</dd>
    <dd>You are responsible for providing and paying for a secure internet or wireless access and for ensuring that your device meets all the necessary technical specifications to enable your access to, and use of, the App and the Service.</dd>
    <dt>7.&nbsp;<h4 style='display:inline'>Changes</h4></dt>
    <dd>We may change these User Terms, the App or the Service from time to time.</dd>
    <dd>If we change these User Terms, the App or the Service, we will notify you upon your first use of the App or the Service following that change.</dd>
    <dd>If you continue to use the App or the Service after that notice, that will constitute your acceptance of the latest version of these User Terms.</dd>
    <dt>8.&nbsp;<h4 style='display:inline'>Cancellation:  HBO / User</h4></dt>
    <dd>We may cease providing the Service to you at any time.  We will notify you as soon as reasonably practicable of our decision to cease providing the Service to you.  No compensation is payable to you if we cease providing the Service to you for any reason.</dd>
    <dd>You may cease using the App or the Service at any time.</dd>
    <dd>If we consider that:</dd>
    <dd>
        <ol type='a'>
            <li>you have not complied with these User Terms;</li>
            <li>your log-in ID has been disclosed to an unauthorised person; or</li>
            <li>there is a risk to the security or integrity of the Service,</li>
        </ol>
    </dd>
    <dd>we may, without limiting our other rights and remedies, disable your log-in ID.</dd>
    <dd>If you breach any of these User Terms, your rights under these User Terms are automatically terminated.  Termination of these User Terms for any reason does not affect the accrued rights and remedies of either party.</dd>
    <dt>9.&nbsp;<h4 style='display:inline'>Risk/Responsibility</h4></dt>
    <dd>
        <dl>
            <dt>a.&nbsp;<h5 style='display:inline'>As is</h5></dt>
            <dd>We provide the App and the Service to you as is.</dd>
            <dt>b.&nbsp;<h5 style='display:inline'>As available</h5></dt>
            <dd>We provide the Service to you as, and when, it is available.  We do not make any commitment to you that the Service will be available for your use at any time or even from time to time.</dd>
            <dt>c.&nbsp;<h5 style='display:inline'>User risk</h5></dt>
            <dd>Your use of the App and the Service is solely at your risk.  You (and not us) are solely responsible for all contracts to purchase goods or services from a Vendor, and any issues with those goods or services.</dd>
            <dt>d.&nbsp;<h5 style='display:inline'>No warranties</h5></dt>
            <dd>Subject to any warranties, guarantees or representations implied by applicable law, or that otherwise may apply, that cannot lawfully be excluded or disclaimed, then to the maximum extent permitted by applicable law, all warranties, guarantees and/or representations implied by applicable law are excluded and/or disclaimed, and we do not warrant that:</dd>
            <dd>
                <ol type='i'>
                    <li>the App or the Service will meet your specific requirements (regardless of whether you tell us of those specific requirements)</li>
                    <li>the App or the Service will be uninterrupted, timely, secure or error free, accurate or reliable</li>
                    <li>any errors in the App or the Service will be corrected</li>
                    <li>any goods or services that you purchase using the App will meet your requirements.</li>
                </ol>
            </dd>
            <dt>e.&nbsp;<h5 style='display:inline'>Consumer protection</h5></dt>
            <dd>Nothing in these User Terms affects any of your rights under applicable consumer protection legislation.</dd>
            <dt>f.&nbsp;<h5 style='display:inline'>Limited liability: not consequential/indirect loss + cap</h5></dt>
            <dd>Us</dd>
            <dd>We and our licensors  will not be liable to you for any indirect or consequential loss or damage you may incur in connection with your use of the App or the Service or from our breach of these User Terms.</dd>
            <dd>In any event, our and our licensors’ maximum liability to you in connection with your use of the App or the Service or from our breach of these User Terms is limited to NZ$10. </dd>
            <dd>You</dd>
            <dd>You will not be liable to us for any indirect or consequential loss we may incur in connection with your use of the App or the Service or from your breach of these User Terms.</dd>
            <dd>In any event, other than in respect of a breach of our intellectual property rights or mis-use of our confidential information, your maximum liability to us in connection with your use of the App or the Service or from your breach of these User Terms is limited to NZ$10.</dd>
            <dt>g.&nbsp;<h5 style='display:inline'>User security of account + password</h5></dt>
            <dd>You must:</dd>
            <dd>
                <ol type='i'>
                    <li>treat your log-in ID (username and password) as confidential and not reveal it to anyone else or allow any unauthorised person to use your  log-in ID, and</li>
                    <li>promptly notify us if you become aware that any unauthorised person has become aware of your log-in ID.</li>
                </ol>
            </dd>
            <dd>Unless you have notified us that there is a risk of unauthorised use of your log-in ID, we will treat any activities that occur using that log-in ID as being authorised activities carried out by you or on your behalf.</dd>
            <dt>h.&nbsp;<h5 style='display:inline'>Comply with user instructions</h5></dt>
            <dd>You must comply with our user instructions.  </dd>
            <dd>We may update our user instructions from time to time and will notify you when we do so.</dd>
            <dt>i.&nbsp;<h5 style='display:inline'>Indemnity</h5></dt>
            <dd>You indemnify us against any liability, claim, proceeding, cost, expense (including the actual legal fees charged by our lawyers) and loss of any kind arising from any actual or alleged claim by a third party that any data you submit to or is processed by the App or the Service infringes the rights of that third party or that your data is objectionable, incorrect or misleading.</dd>
        </dl>
    </dd>
    <dt>10.&nbsp;<h4 style='display:inline'>Permitted use: lawful /proper/reasonable</h4></dt>
    <dd>You may only use the App and the Service in, and for lawful purposes in, Australia, Canada, United States of America, and the Rest of the World.  You must not use the App and the Service in connection with any transaction involving firearms, illegal drugs, sexual services, pornography, anything offensive (such as defamatory, objectionable material), tobacco, stolen property, unsafe items or other property, breach of intellectual property rights/ anything that is not lawful, or is illegal, in any jurisdiction (including any state, province, territory) that you are intending to buy goods or services from, and/or to.   </dd>
    <dd>You must not:</dd>
    <dd>
        <ol type='a'>
            <li>copy, modify, translate or otherwise create derivative works from any part of, or reverse engineer any part of the App or Service or attempt to do so or assist anyone else to do so</li>
            <li>copy any part of the App or the Service except as permitted by these User Terms and to the extent that copying occurs automatically in the normal course of you accessing the App and the Service</li>
            <li>interfere with, or disrupt the provision of the App or the Service or their use by anyone else</li>
            <li>use the App or the Service to store or transmit any malicious code or harmful programs designed to adversely affect the operation of any computer software, hardware or network</li>
            <li>attempt to gain unauthorised access to the App, the Service, the server on which MHB is stored or any server, computer or database connected to MHB.</li>
        </ol>
    </dd>
    <dt>11.&nbsp;<h4 style='display:inline'>Intellectual property</h4></dt>
    <dd>
        <dl>
            <dt>a.&nbsp;<h5 style='display:inline'>Owned by us</h5></dt>
            <dd>We own, or otherwise hold the right to use and make available, all intellectual property rights in respect of:</dd>
            <dd>
                <ol type='i'>
                <li>the App (including text, graphics, software, images, sound), </li>
                <li>the Service, and</li>
                <li>our logo <img src='https://www.mypelvebex.example/ui/images/logo140x62.png' /></li>
                </ol>
            </dd>
            <dt>b.&nbsp;<h5 style='display:inline'>User licence to us to use your data</h5></dt>
            <dd>You authorise us to use your name, contact details and the details of the goods you wish to purchase from a Vendor for the purposes of providing the Service.  This includes providing details of the transaction to the payment provider accessed through the App to facilitate the purchase, sending details of the purchase to the Vendor and sending to you a receipt for the purchase.</dd>
        </dl>
    </dd>
    <dt>12.&nbsp;<h4 style='display:inline'>Embedded third party material/external links</h4></dt>
    <dd>
        <dl>
            <dt>a.&nbsp;<h5 style='display:inline'>Own terms</h5></dt>
            <dd>We may reference, or provide access to, (including by way of a link on the App) third-party services (including payment providers), goods, and promotions that utilise, integrate with, or provide ancillary services to the Service (Third-Party Service). Third-Party Services are provided for your convenience only and we and our licensors do not approve, endorse, or recommend any such Third-Party Service. You access and use any Third-Party Service based on your own evaluation and at your own risk.</dd>
            <dd>Your use of a Third-Party Service is:</dd>
            <dd>
                <ol type='i'>
                <li>subject to that third-party’s own terms of use and privacy policies, and</li>
                <li>not governed by these User Terms.</li>
                </ol>
            </dd>
            <dt>b.&nbsp;<h5 style='display:inline'>No liability</h5></dt>
            <dd>We and our licensors have no responsibility to you for your use of any Third-Party Service.  Where a Third-Party Service is provided through a payment provider, those payment providers are:</dd>
            <dd>
                <ol type='i'>
                <li>solely responsible to you for those payment services (including when you may receive payment and any fees charged to you in connection with that payment), and</li>
                <li>not our or our licensors’ agents.</li>
                </ol>
            </dd>
            <dd>We have no obligation to provide any maintenance or support services to you in connection with any Third-Party Service.</dd>
            <dt>c.&nbsp;<h5 style='display:inline'>Stripe</h5></dt>
            <dd>If you choose to make a payment using Stripe, any Stripe software you may need to download, install and use and your use of the Stripe payment service, will be subject any Stripe terms and conditions.</dd>
            <dd>By downloading any such software or using the Stripe payment service, you agree to be bound by any Stripe terms and conditions.</dd>
            <dd>You authorise us to perform the platform services required by Stripe, and otherwise communicate any data, required to facilitate payment to you by the vendor using Stripe.</dd>
        </dl>
    </dd>
    <dt>13.&nbsp;<h4 style='display:inline'>Fees</h4></dt>
    <dd>We do not charge a fee for your use of the App or our provision of the Service.</dd>
    <dd>Your use of a Third-Party Service may involve your payment of a fee to the provider of that Third-Party Service.</dd>
    <dt>14.&nbsp;<h4 style='display:inline'>General</h4></dt>
    <dd>
        <dl>
            <dt>a.&nbsp;<h5 style='display:inline'>No User transfer / HBO transfer</h5></dt>
            <dd>You may not transfer your rights or obligations under these User Terms.</dd>
            <dd>We may transfer any of our rights or obligations in connection with the App, the Service, MHB and/or these User Terms to a third party (where we have reasonably determined that the third party has the ability to discharge all of the obligations being transferred).</dd>
            <dt>b.&nbsp;<h5 style='display:inline'>Subcontractors</h5></dt>
            <dd>We may use subcontractors to perform our obligations under these User Terms, and, if we do so, we remain liable for their performance in accordance with these User Terms as if we performed those obligations.</dd>
            <dt>c.&nbsp;<h5 style='display:inline'>Severability</h5></dt>
            <dd>If any term in these User Terms is declared to be invalid, unenforceable or illegal, all the other terms will remain in full force apart from that term which will be deemed to be deleted.</dd>
            <dt>d.&nbsp;<h5 style='display:inline'>Waiver</h5></dt>
            <dd>No waiver by either you or us of rights under these User Terms is effective unless it is in writing.</dd>
            <dt>e.&nbsp;<h5 style='display:inline'>New Zealand law + courts</h5></dt>
            <dd>To the maximum extent permitted by any applicable law, these User Terms are subject to New Zealand law and any dispute between the parties about the App, the Service, MHB or these User Terms will be resolved by the New Zealand courts on a non-exclusive basis.</dd>
            <dt>f.&nbsp;<h5 style='display:inline'>Additional features will have own terms</h5></dt>
            <dd>If we offer additional features, we may also specify additional terms to apply to those features.  We will make those additional terms available with those additional features and, if you use those additional features, those additional terms will apply to your use.</dd>
            <dt>g.&nbsp;<h5 style='display:inline'>Notices/communications</h5></dt>
            <dd>If you want to contact us (to ask questions, make a complaint, make a claim about the App, the Service, or otherwise) please do so using the following details:</dd>
            <dd>My PelveBex Limited:<br />
            Email: info@shopfront.example<br />
            Telephone: +64 0 000 0000<br />
            Address: PO Box 1, Sampletown 0000, New Zealand</dd>
            <dt>h.&nbsp;<h5 style='display:inline'>Force Majeure</h5></dt>
            <dd>We are not liable for breach of these User Terms to the extent caused by events or circumstances beyond our reasonable control.</dd>
            <dt>i.&nbsp;<h5 style='display:inline'>Confidentiality</h5></dt>
            <dd>You must:</dd>
            <dd>
                <ol type='a'>
                    <li>keep our confidential information confidential at all times; </li>
                    <li>effect and maintain adequate security measures to safeguard our confidential information from unauthorised access or use; and</li>
                    <li>disclose our confidential information to your personnel or professional advisors on a need to know basis only and, in that case, ensure that any personnel or professional advisor to whom you disclose our confidential information is aware of, and complies with, this clause.</li>
                </ol>
            </dd>
            <dd>Our confidential information includes any information that is not public knowledge and that is obtained from us in the course of, or in connection with, the provision and use of the Service.  Our confidential information includes intellectual property owned by us (or our licensors).</dd>
        </dl>
    </dd>
    <dt>15.&nbsp;<h4 style='display:inline'>Privacy Policy</h4></dt>
    <dd>This Privacy Policy explains how we collect, store, use and share your data, in the context of the App and our providing the Service to you.</dd>
    <dd>
        <dl>
            <dt>a.&nbsp;<h5 style='display:inline'>What data we collect </h5></dt>
            <dd>In the course of providing the Service to you, we collect the following personal information:</dd>
            <dd>
                <ol type='i'>
                <li>your name, email address, and password used to access the Service</li>
                <li>if you choose to make a payment using Stripe, such of your card details (which may be held in a token stored in the App on your device) as are necessary to make payments (but we do not store those details, nor do we transmit those details to our servers).</li>
                </ol>
            </dd>
            <dt>b.&nbsp;<h5 style='display:inline'>What we do with your personal information</h5></dt>
            <dd>We use such of your personal information that we hold to provide the Service to you.  This means that we disclose to the payment provider that you choose (Stripe) such of your personal information as that payment provider needs to facilitate your payment for the Vendor’s goods or services that you choose to purchase. </dd>
            <dd>We also use that personal information to:</dd>
            <dd>
                <ol type='i'>
                <li>(on an anonymised basis) carry out market research</li>
                <li>(on an anonymised basis) improve the Service</li>
                <li>comply with any applicable law</li>
                <li>manage our relationship with you and exercise and enforce our rights.</li>
                </ol>
            </dd>
            <dt>c.&nbsp;<h5 style='display:inline'>Our disclosure of personal information</h5></dt>
            <dd>Other than:</dd>
            <dd>
                <ol type='i'>
                    <li>for the uses described above, or</li>
                    <li>to disclose your personal information in ways permitted by the Privacy Act 1993 (New Zealand), </li>
                </ol>
            </dd>
            <dd>we do not disclose your personal information to any person.</dd>
            <dt>d.&nbsp;<h5 style='display:inline'>Rights of access and correction</h5></dt>
            <dd>Under applicable privacy laws, you may have the right to access and request correction of your personal information we hold.</dd>
            <dt>e.&nbsp;<h5 style='display:inline'>Our protection of data: storage/security/transfer</h5></dt>
            <dd>We treat such of your personal information that we hold as confidential to you.</dd>
            <dd>We will take reasonable steps to ensure the security of your personal information. </dd>
            <dd>We hold that personal information on servers in Australia.  This means that we transfer your personal information to Australia.  The servers holding that personal information are kept in a controlled environment.  Our means of transfer of that personal information, and its storage are designed to protect the security of that personal information (from loss, misuse, unauthorised access and changes).</dd>
            <dt>f.&nbsp;<h5 style='display:inline'>Analytics</h5></dt>
            <dd>When you use the App, we may gather certain information automatically and store it in log files. This information may include internet protocol (IP) addresses, browser type, referring/exit pages, operating system, date/time stamp and clickstream data.</dd>
            <dd>If you register for the Service through our website, we may gather certain information automatically and store it in log files. This information may include internet protocol (IP) addresses, browser type, referring/exit pages, operating system, date/time stamp and clickstream data.</dd>
            <dd>We may use non-personalized statistics about the use of the App to monitor site traffic, to analyse trends, to gather demographic information about our user base as a whole, to improve the App and the Service. These statistics do not comprise personal information.</dd>
            <dt>g.&nbsp;<h5 style='display:inline'>Cookies</h5></dt>
            <dd>The App uses 'cookies', which are small files that the site places on your hard drive for identification purposes. These files are used for site registration and customisation so the next time you use the App we can recall your previous selections. Cookies cannot read data on your hard drive. </dd>
            <dd>If you register for the Service through our website, some pages on the website use 'cookies', which are small files that the site places on your hard drive for identification purposes. These files are used for site registration and customisation so the next time you use the App we can recall your previous selections. Cookies cannot read data on your hard drive.</dd>
            <dd>Your web browser may allow you to be notified when you are receiving a cookie, giving you the choice to accept it or not. By not accepting cookies, some pages may not fully function and you may not be able to access certain information on the site.</dd>
        </dl>
    </dd>
    <dt>16.&nbsp;<h4 style='display:inline'>iTunes required terms</h4></dt>
    <dd>If you have downloaded the App from the Apple, Inc. (Apple) App Store, the following additional terms in this clause apply</dd>
    <dd>You acknowledge that:</dd>
    <dd>
        <ol type='a'>
            <li>these User Terms are solely between you and us, and not with Apple </li>
            <li>we (and not Apple) are solely responsible for the App and its content (subject to these User Terms)</li>
            <li>Apple has no obligation to furnish any maintenance or support services to you in connection with the App</li>
            <li>we are solely responsible for providing any maintenance and support services with respect to the App</li>
            <li>if there is any third party claim that the App or your possession and use of that App infringes that third party’s intellectual property rights, we, not Apple, will be solely responsible for the investigation, defense, settlement and discharge of any such intellectual property infringement claim.</li>
        </ol>
    </dd>
    <dd>You may only use the App on Apple branded products that you own or control and as permitted by the Usage Rules set out in the App Store Terms of Service (except that the App may be accessed and used by other accounts associated with you via Family Sharing or volume purchasing).</dd>
    <dd>With respect to warranties about the App: </dd>
    <dd>
        <ol type='a'>
            <li>we are solely responsible for any product warranties, whether express or implied by law, to the extent not effectively disclaimed</li>
            <li>if there is any failure of the App to conform to any warranty that might be contained or implied into these User Terms, you may notify Apple, and Apple will refund the purchase price (if any) for the App. </li>
            <li>except for the foregoing, to the maximum extent permitted by applicable law, Apple will have no other warranty obligation whatsoever with respect to the App</li>
            <li>if you, or any third party have any claims, relating to the App or your possession and/or use of that App, including, but not limited to: (i) product liability claims; (ii) any claim that the App fails to conform to any applicable legal or regulatory requirement; and (iii) claims arising under consumer protection, privacy, or similar legislation, then we (and not Apple) are responsible for addressing such claims.</li>
        </ol>
    </dd>
    <dd>You represent and warrant that:</dd>
    <dd>
        <ol type='a'>
            <li>you are not located in a country that is subject to a United States Government embargo, or that has been designated by the United States Government as a “terrorist supporting” country, and</li>
            <li>you are not listed on any United States Government list of prohibited or restricted parties. </li>
        </ol>
    </dd>
    <dd>You must comply with applicable third party terms of agreement when using the App (for example, you must not violate your wireless data service agreement when using the App).</dd>
    <dd>We and you acknowledge and agree that Apple, and Apple’s subsidiaries, are third party beneficiaries of these User Terms, and that, upon your acceptance of these User Terms, Apple will have the right (and will be deemed to have accepted the right) to enforce these User Terms against you as a third party beneficiary thereof. </dd>
    <dd>All other terms and conditions of these User Terms apply to your use of the App.</dd>
            <dd>All other terms and conditions of these User Terms apply to your use of the App.</dd>
        </dl>
    </div>
    </body>
  </html>
        ";
    }

}
