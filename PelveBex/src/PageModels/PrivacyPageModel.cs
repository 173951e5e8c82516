/*
 * Shows the app's privacy statement as a fixed HTML page in a web view, built from a static string
 * each time WebViewSource is read.
 */
using PelveBex.Helpers;
using Xamarin.Forms;

namespace PelveBex.PageModels
{
    public class PrivacyPageModel : AppStateAwareBasePageModel
    {
        /// <summary>
        /// A static verbatim string shared by every instance. It covers personal data collection
        /// and use, aggregated and passively collected data, sharing with service providers and for
        /// legal reasons, updating personal details, and rights for EU users. The attributes use
        /// single quotes so that no double quote has to be doubled inside the verbatim literal.
        /// Typographic quotes appear only in the text, where they need no escaping. The leading
        /// newline and trailing indentation are part of the string.
        /// </summary>
        static readonly string _html =
@"
<html>
    <body style='font-family:sans-serif; margin:0;'>
      <div style='background-color:#efeff4; color:#6d6d72; margin:0; padding:10px;'>
        <p class='text-muted'>30th May 2018</p>
        <p>My PelveBex is provided by PelveBex Online Ltd. For clarity, we'll refer to the product and service provided as <strong>My PelveBex</strong>
            in the following privacy statement.</p>

        <h4>Information Collection and Use Practices</h4>

        <h5>Personal Data</h5>
        <p>We collect personally identifiable information ('Personal Data') from you when you voluntarily choose to provide Personal Data. We use the Personal Data
            that we collect in order to provide and improve our services. Examples of Personal Data we collect include first name, last name, address, email address, telephone number.</p>

        <h5>Use of Personal Data</h5>
        <p>My PelveBex uses the Personal Data you provide in a manner that is consistent with this Privacy Policy. If you provide Personal Data for a certain
            reason, we may use the Personal Data only in connection with the reason for which it was provided. We may use that Personal Data in order to contact
            you (via email or otherwise). My PelveBex may also use your Personal Data and other non-personally-identifiable information collected through the
            website and app to help us improve the content and functionality of our service.</p>

        <h5>Aggregated Personal Data</h5>
        <p>In an ongoing effort to better understand our users, we may analyse the Personal Data that is provided to the service in aggregate form. This aggregate
            information does not identify you personally. We may share this aggregate data with our affiliates, agents and business partners. We may also disclose
            aggregated user statistics in order to describe our services to current and prospective business partners, and to other third parties for other lawful purposes.</p>

        <h5>Passively Collected Information</h5>
        <p>When you interact with us through our website and this app, we receive and store certain additional non-personally-identifiable information. For example,
            we automatically receive and record information on our server logs from your browser including your IP address, browser type and language, referring/exit
            pages and URLs, other browser history, platform type, number of clicks, landing pages, cookie information, the pages you requested and viewed, the amount
            of time spent on particular pages, and the date and time. We only use this data in aggregate form, that is, as a statistical measure, and not in a manner
            that would identify you personally. This type of aggregate data enables us to figure out how often users use parts of the Website or Services so that we 
            can make the Website appealing to as many users as possible, and improve our Services. As part of this use of information, we may provide aggregate
            information to our partners about how our users, collectively, use our Website. We share this type of statistical data so that our partners also understand
            how often people use their services and the Website, so that they, too, may provide you with an optimal online experience.</p>
        <p>As an example: we use Google Analytics to collect and review this information. We also use <a href='https://sendgrid.com'>SendGrid</a> for delivery of email.
            This allows us to better inform and target relevant groups. Currently we have implemented:

            <ul>
                <li>Google Analytics Demographics and Interest Reporting</li>
                <li>SendGrid Click Tracking</li>
            </ul>
        </p>

        <p>Information collected by Google Analytics will be merged with your personal data only if we get your prior consent to do so.</p>

        <p>Google Analytics offers you to opt out of the data collection here. It is also possible to stop this data collection and information sending in your browsers settings.</p>

        <h4>We may share your Personal Data with:</h4>

        <h5>Authorised Service Providers</h5>
        <p>Our authorised service providers are companies that perform certain services on our behalf. These services may include processing credit card payments,
            providing customer service and marketing assistance, performing business and sales analyses, software hosting, supporting the Website functionality,
            and supporting surveys or other features we offer. These service providers may have access to your Personal Data to the extent necessary to perform
            their functions, but we do not allow them to share or use any of your Personal Data for any other purpose.</p>

        <h5>Protection of My PelveBex and Others</h5>
        <p>We may release Personal Data when we believe in good faith that release is necessary to enforce or apply our
            <a href='https://www.vendor-portal.example/ui/home/TermsAndConditions'>Terms and Conditions</a> and other agreements; or protect the rights, property, or
            safety of our Company, our employees, our users, or others. This includes, without limitation, exchanging information with other companies and
            organisations for fraud monitoring, detection, and prevention.</p>
        <p>In response to a court order, or a request for cooperation from a law enforcement or other government agency; to establish or exercise our legal rights;
            to defend against legal claims; or as otherwise required by law. In such cases, we may raise or waive any legal objection or right available to us.</p>

        <h4>Practices Regarding Your Ability to Update or Delete Information</h4>
        <p>We provide you with the ability to update your personal information as required. Go to <a href = 'https://www.vendor-portal.example/account/updateprofile'>your profile</a>
            to edit your personal information.</p>

        <h4>EU users</h4>
        <p>On 25 May 2018 a new European privacy law, the General Data Protection Regulation(GDPR), came into force.It imposes new rules on companies, government
            agencies, non-profits, and other organisations which offer goods and services to EU individuals or which collect and analyse their data.The GDPR applies
            no matter where the data is processed and where the organisation processing data is physically located. It is meant to strengthen users rights in light
            of fast technological developments and increased globalisation of business operations involving any form of processing personal data.</p>
        <p>The GDPR regulates the “processing” of personal data for EU individuals, which includes collection, storage, transfer, or use. The term “personal data”
            is very broad under new regulation and extends to any information relating to an identified or identifiable individual (a “data subject”).</p>

        <p>The GDPR also expands the concept of sensitive data (personal data revealing: racial/ethnic origin, political/religious etc views, trade union membership,
            health, sex life and sexual orientation, genetic and biometric data). My PelveBex can assure its users that it does not process any such sensitive data.</p>

        <p>My PelveBex is committed to comply with EU data protection regulation and provides its EU users with a number of important assurances, such as:

            <ul>
                <li>We will keep Your data within My PelveBex and our trusted third parties except where disclosure is required by law, for example to government
                    bodies and law enforcement agencies.</li>
                <li>Some of our trusted third parties may need to transfer personal data overseas. Being responsible for its users' personal data, My PelveBex always
                    ensures that Your data remains protected and secure when being transferred.</li>
                <li>My PelveBex will process Your data only in accordance with legitimate purpose, i.e. to provide and improve our services. My PelveBex follows
                    Your instructions regarding storage and processing of Your data. Importantly, the consent given by You to be provided with information about a
                    variety of products and services My PelveBex offers can be withdrawn at any time.</li>
                <li>My PelveBex users have the “right to be forgotten”, which means the right to require that My PelveBex erases personal data about You in
                    certain conditions, including if the personal data is no longer necessary for the original purpose of the processing or if the data subject
                    withdraws consent for the processing.</li>
                <li>You will now also have the right, in certain circumstances, to receive the personal data that You have provided to My PelveBex in a structured,
                    commonly used and machine-readable format.</li>
                <li>My PelveBex has and will maintain technical and organisational measures to ensure security of Your data.</li>
                <li>My PelveBex will notify You of a security incident without undue delay after becoming aware of the security incident.</li>
            </ul>
        </p>
    </div>
    </body>
  </html>
        ";

        /// <summary>
        /// Needs only the settings passed to the base class; the page content does not depend on
        /// them.
        /// </summary>
        public PrivacyPageModel(ISettings settings) : base(settings)
        {
        }

        /// <summary>
        /// Returns a new HtmlWebViewSource on every read, each wrapping the same static HTML.
        /// </summary>
        public HtmlWebViewSource WebViewSource =>
            new HtmlWebViewSource
            {
                Html = _html
            };
    }
}
