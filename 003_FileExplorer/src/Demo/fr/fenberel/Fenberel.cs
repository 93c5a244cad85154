/*
 * Calls a SOAP RPC-encoded web service for comic series, albums, album details, latest news and
 * members, and defines the classes its answers are read into. Each operation comes in two forms: a
 * blocking method that calls Invoke, and a BeginX/EndX pair that starts the same request in the
 * background and collects its result later. Invoke and EndInvoke both return an object array whose
 * first entry is the deserialized "return" element, and each method casts that entry to its
 * declared type. The data classes only hold properties, which the XML serializer fills by matching
 * element names in the response to property names.
 */
namespace Demo.fr.fenberel {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Each SoapInclude lists a type the serializer must know beforehand so that SOAP-encoded
    /// answers carrying it can be turned back into objects. A new result class needs its own
    /// SoapInclude here.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FenberelBinding", Namespace="http://Fenberel.org/Fenberel")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(Member))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(Serie))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(BD))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(News))]
    public class Fenberel : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// The endpoint is set once here. Invoke reads the current Url on every call, so a caller
        /// can point an instance at another server by assigning Url before calling.
        /// </summary>
        public Fenberel() {
            this.Url = "http://dev.fenberel.example/winmoApp/FenberelApp/classes/fenberelSoap.php";
        }
        
        /// <summary>
        /// The action string and both namespaces must match what the service expects, or the
        /// request is rejected. The name passed to Invoke must equal this method's name, because
        /// Invoke finds the method's SOAP metadata by that name.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://dev.fenberel.example/winmoApp/FenberelApp/classes/fenberelSoap.php/getSeries", RequestNamespace="http://Fenberel.org/Fenberel", ResponseNamespace="http://Fenberel.org/Fenberel")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public Serie[] getSeries() {
            // An empty argument array sends a request with no parameters. Casting a null first
            // entry gives null without throwing, so callers should handle null as well as an empty
            // array.
            object[] results = this.Invoke("getSeries", new object[0]);
            return ((Serie[])(results[0]));
        }
        
        /// <summary>
        /// Returns at once, without waiting for the reply. The callback runs on a background
        /// thread, so any Windows Forms control it touches must be reached through Control.Invoke.
        /// </summary>
        public System.IAsyncResult BegingetSeries(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getSeries", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// Must get the IAsyncResult returned by BegingetSeries. It blocks until the reply arrives,
        /// and network errors or SOAP faults from the request are thrown here rather than in Begin.
        /// </summary>
        public Serie[] EndgetSeries(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Serie[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://dev.fenberel.example/winmoApp/FenberelApp/classes/fenberelSoap.php/getAllBDsBySerieId", RequestNamespace="http://Fenberel.org/Fenberel", ResponseNamespace="http://Fenberel.org/Fenberel")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public BD[] getAllBDsBySerieId(int serieId) {
            // In RPC encoding the argument is sent as an element named after the parameter,
            // serieId. For example, getAllBDsBySerieId(3) sends serieId = 3 and casts the answer
            // to a BD array.
            object[] results = this.Invoke("getAllBDsBySerieId", new object[] {
                        serieId});
            return ((BD[])(results[0]));
        }
        
        /// <summary>
        /// The argument array must list values in the order of the parameters of
        /// getAllBDsBySerieId, because BeginInvoke matches them by position.
        /// </summary>
        public System.IAsyncResult BegingetAllBDsBySerieId(int serieId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getAllBDsBySerieId", new object[] {
                        serieId}, callback, asyncState);
        }
        
        public BD[] EndgetAllBDsBySerieId(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BD[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://dev.fenberel.example/winmoApp/FenberelApp/classes/fenberelSoap.php/getBDInfos", RequestNamespace="http://Fenberel.org/Fenberel", ResponseNamespace="http://Fenberel.org/Fenberel")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public BDInfos getBDInfos(int BdId) {
            // Unlike the other operations, this returns a single BDInfos object, so results[0] is
            // cast to one object and not to an array.
            object[] results = this.Invoke("getBDInfos", new object[] {
                        BdId});
            return ((BDInfos)(results[0]));
        }
        
        public System.IAsyncResult BegingetBDInfos(int BdId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getBDInfos", new object[] {
                        BdId}, callback, asyncState);
        }
        
        public BDInfos EndgetBDInfos(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BDInfos)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://dev.fenberel.example/winmoApp/FenberelApp/classes/fenberelSoap.php/getLastNews", RequestNamespace="http://Fenberel.org/Fenberel", ResponseNamespace="http://Fenberel.org/Fenberel")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public News[] getLastNews() {
            // Same pattern as getSeries: no parameters, and the first result entry is cast to a
            // News array.
            object[] results = this.Invoke("getLastNews", new object[0]);
            return ((News[])(results[0]));
        }
        
        public System.IAsyncResult BegingetLastNews(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getLastNews", new object[0], callback, asyncState);
        }
        
        public News[] EndgetLastNews(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((News[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://dev.fenberel.example/winmoApp/FenberelApp/classes/fenberelSoap.php/getMembers", RequestNamespace="http://Fenberel.org/Fenberel", ResponseNamespace="http://Fenberel.org/Fenberel")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public Member[] getMembers() {
            // The Member array is only as complete as the elements the server sends. Missing
            // fields keep their defaults.
            object[] results = this.Invoke("getMembers", new object[0]);
            return ((Member[])(results[0]));
        }
        
        public System.IAsyncResult BegingetMembers(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getMembers", new object[0], callback, asyncState);
        }
        
        public Member[] EndgetMembers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Member[])(results[0]));
        }
    }
    
    /// <summary>
    /// The property names here are the element names on the wire. Renaming one silently leaves it
    /// at 0 or null, because the serializer ignores elements it cannot match and does not complain
    /// about missing ones.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://Fenberel.org/Fenberel")]
    public class Serie {
        private int series_idField;
        private string nameField;
        private int numField;

        public int series_id {
            get {
                return this.series_idField;
            }
            set {
                this.series_idField = value;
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
        
        public int num {
            get {
                return this.numField;
            }
            set {
                this.numField = value;
            }
        }
    }
    
    /// <summary>
    /// Every field is kept as the server sends it. paid stays an int, and nothing in this class
    /// checks or converts it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://Fenberel.org/Fenberel")]
    public class Member {
        private string lastnameField;
        private string firstnameField;
        private string mailField;
        private string phoneField;
        private string nameField;
        private int paidField;
        
        public string lastname {
            get {
                return this.lastnameField;
            }
            set {
                this.lastnameField = value;
            }
        }
        
        public string firstname {
            get {
                return this.firstnameField;
            }
            set {
                this.firstnameField = value;
            }
        }
        
        public string mail {
            get {
                return this.mailField;
            }
            set {
                this.mailField = value;
            }
        }
        
        public string phone {
            get {
                return this.phoneField;
            }
            set {
                this.phoneField = value;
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
        
        public int paid {
            get {
                return this.paidField;
            }
            set {
                this.paidField = value;
            }
        }
    }
    
    /// <summary>
    /// date is held as the raw string from the response and is never parsed, so its format is
    /// whatever the server sends.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://Fenberel.org/Fenberel")]
    public class News {
        private int news_idField;
        private string titleField;
        private string dateField;
        private string contentField;
        
        public int news_id {
            get {
                return this.news_idField;
            }
            set {
                this.news_idField = value;
            }
        }
        
        public string title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        public string date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        public string content {
            get {
                return this.contentField;
            }
            set {
                this.contentField = value;
            }
        }
    }
    
    /// <summary>
    /// Holds only an image string and a synopsis. getBDInfos fills it as one object per call.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://Fenberel.org/Fenberel")]
    public class BDInfos {
        private string imageField;
        private string synopsisField;
        
        public string image {
            get {
                return this.imageField;
            }
            set {
                this.imageField = value;
            }
        }
        
        public string synopsis {
            get {
                return this.synopsisField;
            }
            set {
                this.synopsisField = value;
            }
        }
    }
    
    /// <summary>
    /// Carries the same image and synopsis properties as BDInfos in addition to an id and title.
    /// When an element is absent from the answer, the serializer leaves the matching property null.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://Fenberel.org/Fenberel")]
    public class BD {
        private int albums_idField;
        private string titleField;
        private string imageField;
        private string synopsisField;
        
        public int albums_id {
            get {
                return this.albums_idField;
            }
            set {
                this.albums_idField = value;
            }
        }
        
        public string title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        public string image {
            get {
                return this.imageField;
            }
            set {
                this.imageField = value;
            }
        }
        
        public string synopsis {
            get {
                return this.synopsisField;
            }
            set {
                this.synopsisField = value;
            }
        }
    }
}
