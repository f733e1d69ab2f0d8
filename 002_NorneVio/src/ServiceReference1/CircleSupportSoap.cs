namespace ServiceReference1 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PeerStatus", Namespace="http://tempuri.org/")]
    public partial class PeerStatus : object {
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=0)]
        public System.DateTime LastAccess;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string PeerID;
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public long MessageCount;
        
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", ConfigurationName="ServiceReference1.CircleSupportSoap")]
    public interface CircleSupportSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/HelloWorld", ReplyAction="*")]
        ServiceReference1.HelloWorldResponse HelloWorld(ServiceReference1.HelloWorldRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/HelloWorld", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.HelloWorldResponse> HelloWorldAsync(ServiceReference1.HelloWorldRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GenerateToken", ReplyAction="*")]
        ServiceReference1.GenerateTokenResponse GenerateToken(ServiceReference1.GenerateTokenRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GenerateToken", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.GenerateTokenResponse> GenerateTokenAsync(ServiceReference1.GenerateTokenRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ValidateToken", ReplyAction="*")]
        ServiceReference1.ValidateTokenResponse ValidateToken(ServiceReference1.ValidateTokenRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ValidateToken", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.ValidateTokenResponse> ValidateTokenAsync(ServiceReference1.ValidateTokenRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CreateCircleWithID", ReplyAction="*")]
        ServiceReference1.CreateCircleWithIDResponse CreateCircleWithID(ServiceReference1.CreateCircleWithIDRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CreateCircleWithID", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.CreateCircleWithIDResponse> CreateCircleWithIDAsync(ServiceReference1.CreateCircleWithIDRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CreateCircle", ReplyAction="*")]
        ServiceReference1.CreateCircleResponse CreateCircle(ServiceReference1.CreateCircleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CreateCircle", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.CreateCircleResponse> CreateCircleAsync(ServiceReference1.CreateCircleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CircleExists", ReplyAction="*")]
        ServiceReference1.CircleExistsResponse CircleExists(ServiceReference1.CircleExistsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CircleExists", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.CircleExistsResponse> CircleExistsAsync(ServiceReference1.CircleExistsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/JoinCircleByName", ReplyAction="*")]
        ServiceReference1.JoinCircleByNameResponse JoinCircleByName(ServiceReference1.JoinCircleByNameRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/JoinCircleByName", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.JoinCircleByNameResponse> JoinCircleByNameAsync(ServiceReference1.JoinCircleByNameRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/JoinCircle", ReplyAction="*")]
        ServiceReference1.JoinCircleResponse JoinCircle(ServiceReference1.JoinCircleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/JoinCircle", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.JoinCircleResponse> JoinCircleAsync(ServiceReference1.JoinCircleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetPublicKey", ReplyAction="*")]
        ServiceReference1.GetPublicKeyResponse GetPublicKey(ServiceReference1.GetPublicKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetPublicKey", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.GetPublicKeyResponse> GetPublicKeyAsync(ServiceReference1.GetPublicKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetInviteDetails", ReplyAction="*")]
        ServiceReference1.GetInviteDetailsResponse GetInviteDetails(ServiceReference1.GetInviteDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetInviteDetails", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.GetInviteDetailsResponse> GetInviteDetailsAsync(ServiceReference1.GetInviteDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetInviteEvents", ReplyAction="*")]
        ServiceReference1.GetInviteEventsResponse GetInviteEvents(ServiceReference1.GetInviteEventsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetInviteEvents", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.GetInviteEventsResponse> GetInviteEventsAsync(ServiceReference1.GetInviteEventsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetCirclePublicKey", ReplyAction="*")]
        ServiceReference1.GetCirclePublicKeyResponse GetCirclePublicKey(ServiceReference1.GetCirclePublicKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetCirclePublicKey", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.GetCirclePublicKeyResponse> GetCirclePublicKeyAsync(ServiceReference1.GetCirclePublicKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RequestVerification", ReplyAction="*")]
        ServiceReference1.RequestVerificationResponse RequestVerification(ServiceReference1.RequestVerificationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RequestVerification", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.RequestVerificationResponse> RequestVerificationAsync(ServiceReference1.RequestVerificationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RequestVerification2", ReplyAction="*")]
        ServiceReference1.RequestVerification2Response RequestVerification2(ServiceReference1.RequestVerification2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RequestVerification2", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.RequestVerification2Response> RequestVerification2Async(ServiceReference1.RequestVerification2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PullAuthVerificationRequest", ReplyAction="*")]
        ServiceReference1.PullAuthVerificationRequestResponse PullAuthVerificationRequest(ServiceReference1.PullAuthVerificationRequestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PullAuthVerificationRequest", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.PullAuthVerificationRequestResponse> PullAuthVerificationRequestAsync(ServiceReference1.PullAuthVerificationRequestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PullAuthVerificationRequest2", ReplyAction="*")]
        ServiceReference1.PullAuthVerificationRequest2Response PullAuthVerificationRequest2(ServiceReference1.PullAuthVerificationRequest2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PullAuthVerificationRequest2", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.PullAuthVerificationRequest2Response> PullAuthVerificationRequest2Async(ServiceReference1.PullAuthVerificationRequest2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetCircleKey", ReplyAction="*")]
        ServiceReference1.GetCircleKeyResponse GetCircleKey(ServiceReference1.GetCircleKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetCircleKey", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.GetCircleKeyResponse> GetCircleKeyAsync(ServiceReference1.GetCircleKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeleteCircleKey", ReplyAction="*")]
        ServiceReference1.DeleteCircleKeyResponse DeleteCircleKey(ServiceReference1.DeleteCircleKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeleteCircleKey", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.DeleteCircleKeyResponse> DeleteCircleKeyAsync(ServiceReference1.DeleteCircleKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeleteInvite", ReplyAction="*")]
        ServiceReference1.DeleteInviteResponse DeleteInvite(ServiceReference1.DeleteInviteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeleteInvite", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.DeleteInviteResponse> DeleteInviteAsync(ServiceReference1.DeleteInviteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddCircleOwner", ReplyAction="*")]
        ServiceReference1.AddCircleOwnerResponse AddCircleOwner(ServiceReference1.AddCircleOwnerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddCircleOwner", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.AddCircleOwnerResponse> AddCircleOwnerAsync(ServiceReference1.AddCircleOwnerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClearQueue", ReplyAction="*")]
        ServiceReference1.ClearQueueResponse ClearQueue(ServiceReference1.ClearQueueRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClearQueue", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.ClearQueueResponse> ClearQueueAsync(ServiceReference1.ClearQueueRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetRAVStatus", ReplyAction="*")]
        ServiceReference1.GetRAVStatusResponse GetRAVStatus(ServiceReference1.GetRAVStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetRAVStatus", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.GetRAVStatusResponse> GetRAVStatusAsync(ServiceReference1.GetRAVStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AbandonVerification", ReplyAction="*")]
        ServiceReference1.AbandonVerificationResponse AbandonVerification(ServiceReference1.AbandonVerificationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AbandonVerification", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.AbandonVerificationResponse> AbandonVerificationAsync(ServiceReference1.AbandonVerificationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/OnlineStatus", ReplyAction="*")]
        ServiceReference1.OnlineStatusResponse OnlineStatus(ServiceReference1.OnlineStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/OnlineStatus", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.OnlineStatusResponse> OnlineStatusAsync(ServiceReference1.OnlineStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/StorePublicKey", ReplyAction="*")]
        ServiceReference1.StorePublicKeyResponse StorePublicKey(ServiceReference1.StorePublicKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/StorePublicKey", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.StorePublicKeyResponse> StorePublicKeyAsync(ServiceReference1.StorePublicKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetEncryptedMessages", ReplyAction="*")]
        ServiceReference1.GetEncryptedMessagesResponse GetEncryptedMessages(ServiceReference1.GetEncryptedMessagesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetEncryptedMessages", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.GetEncryptedMessagesResponse> GetEncryptedMessagesAsync(ServiceReference1.GetEncryptedMessagesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendEncryptedMessage", ReplyAction="*")]
        ServiceReference1.SendEncryptedMessageResponse SendEncryptedMessage(ServiceReference1.SendEncryptedMessageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendEncryptedMessage", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.SendEncryptedMessageResponse> SendEncryptedMessageAsync(ServiceReference1.SendEncryptedMessageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetServerTime", ReplyAction="*")]
        System.DateTime GetServerTime();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetServerTime", ReplyAction="*")]
        System.Threading.Tasks.Task<System.DateTime> GetServerTimeAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DoWebStuffWithCheck", ReplyAction="*")]
        ServiceReference1.DoWebStuffWithCheckResponse DoWebStuffWithCheck(ServiceReference1.DoWebStuffWithCheckRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DoWebStuffWithCheck", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.DoWebStuffWithCheckResponse> DoWebStuffWithCheckAsync(ServiceReference1.DoWebStuffWithCheckRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DoWebStuff", ReplyAction="*")]
        ServiceReference1.DoWebStuffResponse DoWebStuff(ServiceReference1.DoWebStuffRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DoWebStuff", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.DoWebStuffResponse> DoWebStuffAsync(ServiceReference1.DoWebStuffRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DownloadRequest", ReplyAction="*")]
        ServiceReference1.DownloadRequestResponse DownloadRequest(ServiceReference1.DownloadRequestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DownloadRequest", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.DownloadRequestResponse> DownloadRequestAsync(ServiceReference1.DownloadRequestRequest request);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class HelloWorldRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="HelloWorld", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.HelloWorldRequestBody Body;
        
        public HelloWorldRequest() {
        }
        
        public HelloWorldRequest(ServiceReference1.HelloWorldRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class HelloWorldRequestBody {
        
        public HelloWorldRequestBody() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class HelloWorldResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="HelloWorldResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.HelloWorldResponseBody Body;
        
        public HelloWorldResponse() {
        }
        
        public HelloWorldResponse(ServiceReference1.HelloWorldResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class HelloWorldResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string HelloWorldResult;
        
        public HelloWorldResponseBody() {
        }
        
        public HelloWorldResponseBody(string HelloWorldResult) {
            this.HelloWorldResult = HelloWorldResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GenerateTokenRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerateToken", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.GenerateTokenRequestBody Body;
        
        public GenerateTokenRequest() {
        }
        
        public GenerateTokenRequest(ServiceReference1.GenerateTokenRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GenerateTokenRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string customerId;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string appKey;
        
        public GenerateTokenRequestBody() {
        }
        
        public GenerateTokenRequestBody(string customerId, string appKey) {
            this.customerId = customerId;
            this.appKey = appKey;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GenerateTokenResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerateTokenResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.GenerateTokenResponseBody Body;
        
        public GenerateTokenResponse() {
        }
        
        public GenerateTokenResponse(ServiceReference1.GenerateTokenResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GenerateTokenResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GenerateTokenResult;
        
        public GenerateTokenResponseBody() {
        }
        
        public GenerateTokenResponseBody(string GenerateTokenResult) {
            this.GenerateTokenResult = GenerateTokenResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ValidateTokenRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ValidateToken", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.ValidateTokenRequestBody Body;
        
        public ValidateTokenRequest() {
        }
        
        public ValidateTokenRequest(ServiceReference1.ValidateTokenRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class ValidateTokenRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string appKey;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string token;
        
        public ValidateTokenRequestBody() {
        }
        
        public ValidateTokenRequestBody(string appKey, string token) {
            this.appKey = appKey;
            this.token = token;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ValidateTokenResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ValidateTokenResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.ValidateTokenResponseBody Body;
        
        public ValidateTokenResponse() {
        }
        
        public ValidateTokenResponse(ServiceReference1.ValidateTokenResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class ValidateTokenResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ValidateTokenResult;
        
        public ValidateTokenResponseBody() {
        }
        
        public ValidateTokenResponseBody(string ValidateTokenResult) {
            this.ValidateTokenResult = ValidateTokenResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class CreateCircleWithIDRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="CreateCircleWithID", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.CreateCircleWithIDRequestBody Body;
        
        public CreateCircleWithIDRequest() {
        }
        
        public CreateCircleWithIDRequest(ServiceReference1.CreateCircleWithIDRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class CreateCircleWithIDRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ownerUserID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string circleID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string ownerPublicKey;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string circlePublicKey;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string customerID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string customerAuthToken;
        
        public CreateCircleWithIDRequestBody() {
        }
        
        public CreateCircleWithIDRequestBody(string ownerUserID, string circleID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken) {
            this.ownerUserID = ownerUserID;
            this.circleID = circleID;
            this.ownerPublicKey = ownerPublicKey;
            this.circlePublicKey = circlePublicKey;
            this.customerID = customerID;
            this.customerAuthToken = customerAuthToken;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class CreateCircleWithIDResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="CreateCircleWithIDResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.CreateCircleWithIDResponseBody Body;
        
        public CreateCircleWithIDResponse() {
        }
        
        public CreateCircleWithIDResponse(ServiceReference1.CreateCircleWithIDResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class CreateCircleWithIDResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string CreateCircleWithIDResult;
        
        public CreateCircleWithIDResponseBody() {
        }
        
        public CreateCircleWithIDResponseBody(string CreateCircleWithIDResult) {
            this.CreateCircleWithIDResult = CreateCircleWithIDResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class CreateCircleRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="CreateCircle", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.CreateCircleRequestBody Body;
        
        public CreateCircleRequest() {
        }
        
        public CreateCircleRequest(ServiceReference1.CreateCircleRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class CreateCircleRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ownerUserID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string ownerPublicKey;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string circlePublicKey;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string customerID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string customerAuthToken;
        
        public CreateCircleRequestBody() {
        }
        
        public CreateCircleRequestBody(string ownerUserID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken) {
            this.ownerUserID = ownerUserID;
            this.ownerPublicKey = ownerPublicKey;
            this.circlePublicKey = circlePublicKey;
            this.customerID = customerID;
            this.customerAuthToken = customerAuthToken;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class CreateCircleResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="CreateCircleResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.CreateCircleResponseBody Body;
        
        public CreateCircleResponse() {
        }
        
        public CreateCircleResponse(ServiceReference1.CreateCircleResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class CreateCircleResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string CreateCircleResult;
        
        public CreateCircleResponseBody() {
        }
        
        public CreateCircleResponseBody(string CreateCircleResult) {
            this.CreateCircleResult = CreateCircleResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class CircleExistsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="CircleExists", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.CircleExistsRequestBody Body;
        
        public CircleExistsRequest() {
        }
        
        public CircleExistsRequest(ServiceReference1.CircleExistsRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class CircleExistsRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string circleID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customerID;
        
        public CircleExistsRequestBody() {
        }
        
        public CircleExistsRequestBody(string circleID, string customerID) {
            this.circleID = circleID;
            this.customerID = customerID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class CircleExistsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="CircleExistsResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.CircleExistsResponseBody Body;
        
        public CircleExistsResponse() {
        }
        
        public CircleExistsResponse(ServiceReference1.CircleExistsResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class CircleExistsResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool CircleExistsResult;
        
        public CircleExistsResponseBody() {
        }
        
        public CircleExistsResponseBody(bool CircleExistsResult) {
            this.CircleExistsResult = CircleExistsResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class JoinCircleByNameRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="JoinCircleByName", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.JoinCircleByNameRequestBody Body;
        
        public JoinCircleByNameRequest() {
        }
        
        public JoinCircleByNameRequest(ServiceReference1.JoinCircleByNameRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class JoinCircleByNameRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string circleContainerName;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string userID;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public bool bReadAccess;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public bool bWriteAccess;
        
        public JoinCircleByNameRequestBody() {
        }
        
        public JoinCircleByNameRequestBody(string circleContainerName, string userID, bool bReadAccess, bool bWriteAccess) {
            this.circleContainerName = circleContainerName;
            this.userID = userID;
            this.bReadAccess = bReadAccess;
            this.bWriteAccess = bWriteAccess;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class JoinCircleByNameResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="JoinCircleByNameResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.JoinCircleByNameResponseBody Body;
        
        public JoinCircleByNameResponse() {
        }
        
        public JoinCircleByNameResponse(ServiceReference1.JoinCircleByNameResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class JoinCircleByNameResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string JoinCircleByNameResult;
        
        public JoinCircleByNameResponseBody() {
        }
        
        public JoinCircleByNameResponseBody(string JoinCircleByNameResult) {
            this.JoinCircleByNameResult = JoinCircleByNameResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class JoinCircleRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="JoinCircle", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.JoinCircleRequestBody Body;
        
        public JoinCircleRequest() {
        }
        
        public JoinCircleRequest(ServiceReference1.JoinCircleRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class JoinCircleRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string circleID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string userID;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public bool bReadAccess;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public bool bWriteAccess;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string customerID;
        
        public JoinCircleRequestBody() {
        }
        
        public JoinCircleRequestBody(string circleID, string userID, bool bReadAccess, bool bWriteAccess, string customerID) {
            this.circleID = circleID;
            this.userID = userID;
            this.bReadAccess = bReadAccess;
            this.bWriteAccess = bWriteAccess;
            this.customerID = customerID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class JoinCircleResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="JoinCircleResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.JoinCircleResponseBody Body;
        
        public JoinCircleResponse() {
        }
        
        public JoinCircleResponse(ServiceReference1.JoinCircleResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class JoinCircleResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string JoinCircleResult;
        
        public JoinCircleResponseBody() {
        }
        
        public JoinCircleResponseBody(string JoinCircleResult) {
            this.JoinCircleResult = JoinCircleResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetPublicKeyRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetPublicKey", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.GetPublicKeyRequestBody Body;
        
        public GetPublicKeyRequest() {
        }
        
        public GetPublicKeyRequest(ServiceReference1.GetPublicKeyRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetPublicKeyRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string id;
        
        public GetPublicKeyRequestBody() {
        }
        
        public GetPublicKeyRequestBody(string id) {
            this.id = id;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetPublicKeyResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetPublicKeyResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.GetPublicKeyResponseBody Body;
        
        public GetPublicKeyResponse() {
        }
        
        public GetPublicKeyResponse(ServiceReference1.GetPublicKeyResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetPublicKeyResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetPublicKeyResult;
        
        public GetPublicKeyResponseBody() {
        }
        
        public GetPublicKeyResponseBody(string GetPublicKeyResult) {
            this.GetPublicKeyResult = GetPublicKeyResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetInviteDetailsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetInviteDetails", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.GetInviteDetailsRequestBody Body;
        
        public GetInviteDetailsRequest() {
        }
        
        public GetInviteDetailsRequest(ServiceReference1.GetInviteDetailsRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetInviteDetailsRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string inviteID;
        
        public GetInviteDetailsRequestBody() {
        }
        
        public GetInviteDetailsRequestBody(string inviteID) {
            this.inviteID = inviteID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetInviteDetailsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetInviteDetailsResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.GetInviteDetailsResponseBody Body;
        
        public GetInviteDetailsResponse() {
        }
        
        public GetInviteDetailsResponse(ServiceReference1.GetInviteDetailsResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetInviteDetailsResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetInviteDetailsResult;
        
        public GetInviteDetailsResponseBody() {
        }
        
        public GetInviteDetailsResponseBody(string GetInviteDetailsResult) {
            this.GetInviteDetailsResult = GetInviteDetailsResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetInviteEventsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetInviteEvents", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.GetInviteEventsRequestBody Body;
        
        public GetInviteEventsRequest() {
        }
        
        public GetInviteEventsRequest(ServiceReference1.GetInviteEventsRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetInviteEventsRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string inviteID;
        
        public GetInviteEventsRequestBody() {
        }
        
        public GetInviteEventsRequestBody(string inviteID) {
            this.inviteID = inviteID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetInviteEventsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetInviteEventsResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.GetInviteEventsResponseBody Body;
        
        public GetInviteEventsResponse() {
        }
        
        public GetInviteEventsResponse(ServiceReference1.GetInviteEventsResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetInviteEventsResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetInviteEventsResult;
        
        public GetInviteEventsResponseBody() {
        }
        
        public GetInviteEventsResponseBody(string GetInviteEventsResult) {
            this.GetInviteEventsResult = GetInviteEventsResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetCirclePublicKeyRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetCirclePublicKey", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.GetCirclePublicKeyRequestBody Body;
        
        public GetCirclePublicKeyRequest() {
        }
        
        public GetCirclePublicKeyRequest(ServiceReference1.GetCirclePublicKeyRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetCirclePublicKeyRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string inviteID;
        
        public GetCirclePublicKeyRequestBody() {
        }
        
        public GetCirclePublicKeyRequestBody(string inviteID) {
            this.inviteID = inviteID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetCirclePublicKeyResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetCirclePublicKeyResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.GetCirclePublicKeyResponseBody Body;
        
        public GetCirclePublicKeyResponse() {
        }
        
        public GetCirclePublicKeyResponse(ServiceReference1.GetCirclePublicKeyResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetCirclePublicKeyResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetCirclePublicKeyResult;
        
        public GetCirclePublicKeyResponseBody() {
        }
        
        public GetCirclePublicKeyResponseBody(string GetCirclePublicKeyResult) {
            this.GetCirclePublicKeyResult = GetCirclePublicKeyResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class RequestVerificationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="RequestVerification", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.RequestVerificationRequestBody Body;
        
        public RequestVerificationRequest() {
        }
        
        public RequestVerificationRequest(ServiceReference1.RequestVerificationRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class RequestVerificationRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string inviteID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string authCode;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string deviceProfileID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string inviteePublicKey;
        
        public RequestVerificationRequestBody() {
        }
        
        public RequestVerificationRequestBody(string inviteID, string authCode, string deviceProfileID, string inviteePublicKey) {
            this.inviteID = inviteID;
            this.authCode = authCode;
            this.deviceProfileID = deviceProfileID;
            this.inviteePublicKey = inviteePublicKey;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class RequestVerificationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="RequestVerificationResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.RequestVerificationResponseBody Body;
        
        public RequestVerificationResponse() {
        }
        
        public RequestVerificationResponse(ServiceReference1.RequestVerificationResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class RequestVerificationResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string RequestVerificationResult;
        
        public RequestVerificationResponseBody() {
        }
        
        public RequestVerificationResponseBody(string RequestVerificationResult) {
            this.RequestVerificationResult = RequestVerificationResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class RequestVerification2Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="RequestVerification2", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.RequestVerification2RequestBody Body;
        
        public RequestVerification2Request() {
        }
        
        public RequestVerification2Request(ServiceReference1.RequestVerification2RequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class RequestVerification2RequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string inviteID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string authCode;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string deviceProfileID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string inviteePublicKey;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string customerCode;
        
        public RequestVerification2RequestBody() {
        }
        
        public RequestVerification2RequestBody(string inviteID, string authCode, string deviceProfileID, string inviteePublicKey, string customerCode) {
            this.inviteID = inviteID;
            this.authCode = authCode;
            this.deviceProfileID = deviceProfileID;
            this.inviteePublicKey = inviteePublicKey;
            this.customerCode = customerCode;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class RequestVerification2Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="RequestVerification2Response", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.RequestVerification2ResponseBody Body;
        
        public RequestVerification2Response() {
        }
        
        public RequestVerification2Response(ServiceReference1.RequestVerification2ResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class RequestVerification2ResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string RequestVerification2Result;
        
        public RequestVerification2ResponseBody() {
        }
        
        public RequestVerification2ResponseBody(string RequestVerification2Result) {
            this.RequestVerification2Result = RequestVerification2Result;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class PullAuthVerificationRequestRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="PullAuthVerificationRequest", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.PullAuthVerificationRequestRequestBody Body;
        
        public PullAuthVerificationRequestRequest() {
        }
        
        public PullAuthVerificationRequestRequest(ServiceReference1.PullAuthVerificationRequestRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class PullAuthVerificationRequestRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string authQueueName;
        
        public PullAuthVerificationRequestRequestBody() {
        }
        
        public PullAuthVerificationRequestRequestBody(string authQueueName) {
            this.authQueueName = authQueueName;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class PullAuthVerificationRequestResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="PullAuthVerificationRequestResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.PullAuthVerificationRequestResponseBody Body;
        
        public PullAuthVerificationRequestResponse() {
        }
        
        public PullAuthVerificationRequestResponse(ServiceReference1.PullAuthVerificationRequestResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class PullAuthVerificationRequestResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string PullAuthVerificationRequestResult;
        
        public PullAuthVerificationRequestResponseBody() {
        }
        
        public PullAuthVerificationRequestResponseBody(string PullAuthVerificationRequestResult) {
            this.PullAuthVerificationRequestResult = PullAuthVerificationRequestResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class PullAuthVerificationRequest2Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="PullAuthVerificationRequest2", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.PullAuthVerificationRequest2RequestBody Body;
        
        public PullAuthVerificationRequest2Request() {
        }
        
        public PullAuthVerificationRequest2Request(ServiceReference1.PullAuthVerificationRequest2RequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class PullAuthVerificationRequest2RequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string authQueueName;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string pullerDeviceProfileId;
        
        public PullAuthVerificationRequest2RequestBody() {
        }
        
        public PullAuthVerificationRequest2RequestBody(string authQueueName, string pullerDeviceProfileId) {
            this.authQueueName = authQueueName;
            this.pullerDeviceProfileId = pullerDeviceProfileId;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class PullAuthVerificationRequest2Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="PullAuthVerificationRequest2Response", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.PullAuthVerificationRequest2ResponseBody Body;
        
        public PullAuthVerificationRequest2Response() {
        }
        
        public PullAuthVerificationRequest2Response(ServiceReference1.PullAuthVerificationRequest2ResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class PullAuthVerificationRequest2ResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string PullAuthVerificationRequest2Result;
        
        public PullAuthVerificationRequest2ResponseBody() {
        }
        
        public PullAuthVerificationRequest2ResponseBody(string PullAuthVerificationRequest2Result) {
            this.PullAuthVerificationRequest2Result = PullAuthVerificationRequest2Result;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetCircleKeyRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetCircleKey", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.GetCircleKeyRequestBody Body;
        
        public GetCircleKeyRequest() {
        }
        
        public GetCircleKeyRequest(ServiceReference1.GetCircleKeyRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetCircleKeyRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string inviteID;
        
        public GetCircleKeyRequestBody() {
        }
        
        public GetCircleKeyRequestBody(string inviteID) {
            this.inviteID = inviteID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetCircleKeyResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetCircleKeyResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.GetCircleKeyResponseBody Body;
        
        public GetCircleKeyResponse() {
        }
        
        public GetCircleKeyResponse(ServiceReference1.GetCircleKeyResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetCircleKeyResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetCircleKeyResult;
        
        public GetCircleKeyResponseBody() {
        }
        
        public GetCircleKeyResponseBody(string GetCircleKeyResult) {
            this.GetCircleKeyResult = GetCircleKeyResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DeleteCircleKeyRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DeleteCircleKey", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.DeleteCircleKeyRequestBody Body;
        
        public DeleteCircleKeyRequest() {
        }
        
        public DeleteCircleKeyRequest(ServiceReference1.DeleteCircleKeyRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class DeleteCircleKeyRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string inviteID;
        
        public DeleteCircleKeyRequestBody() {
        }
        
        public DeleteCircleKeyRequestBody(string inviteID) {
            this.inviteID = inviteID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DeleteCircleKeyResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DeleteCircleKeyResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.DeleteCircleKeyResponseBody Body;
        
        public DeleteCircleKeyResponse() {
        }
        
        public DeleteCircleKeyResponse(ServiceReference1.DeleteCircleKeyResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class DeleteCircleKeyResponseBody {
        
        public DeleteCircleKeyResponseBody() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DeleteInviteRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DeleteInvite", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.DeleteInviteRequestBody Body;
        
        public DeleteInviteRequest() {
        }
        
        public DeleteInviteRequest(ServiceReference1.DeleteInviteRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class DeleteInviteRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string inviteID;
        
        public DeleteInviteRequestBody() {
        }
        
        public DeleteInviteRequestBody(string inviteID) {
            this.inviteID = inviteID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DeleteInviteResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DeleteInviteResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.DeleteInviteResponseBody Body;
        
        public DeleteInviteResponse() {
        }
        
        public DeleteInviteResponse(ServiceReference1.DeleteInviteResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class DeleteInviteResponseBody {
        
        public DeleteInviteResponseBody() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class AddCircleOwnerRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="AddCircleOwner", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.AddCircleOwnerRequestBody Body;
        
        public AddCircleOwnerRequest() {
        }
        
        public AddCircleOwnerRequest(ServiceReference1.AddCircleOwnerRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class AddCircleOwnerRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ownerID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string circleID;
        
        public AddCircleOwnerRequestBody() {
        }
        
        public AddCircleOwnerRequestBody(string ownerID, string circleID) {
            this.ownerID = ownerID;
            this.circleID = circleID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class AddCircleOwnerResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="AddCircleOwnerResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.AddCircleOwnerResponseBody Body;
        
        public AddCircleOwnerResponse() {
        }
        
        public AddCircleOwnerResponse(ServiceReference1.AddCircleOwnerResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class AddCircleOwnerResponseBody {
        
        public AddCircleOwnerResponseBody() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ClearQueueRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ClearQueue", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.ClearQueueRequestBody Body;
        
        public ClearQueueRequest() {
        }
        
        public ClearQueueRequest(ServiceReference1.ClearQueueRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class ClearQueueRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string circleID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customerID;
        
        public ClearQueueRequestBody() {
        }
        
        public ClearQueueRequestBody(string circleID, string customerID) {
            this.circleID = circleID;
            this.customerID = customerID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ClearQueueResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ClearQueueResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.ClearQueueResponseBody Body;
        
        public ClearQueueResponse() {
        }
        
        public ClearQueueResponse(ServiceReference1.ClearQueueResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class ClearQueueResponseBody {
        
        public ClearQueueResponseBody() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetRAVStatusRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetRAVStatus", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.GetRAVStatusRequestBody Body;
        
        public GetRAVStatusRequest() {
        }
        
        public GetRAVStatusRequest(ServiceReference1.GetRAVStatusRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetRAVStatusRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ravID;
        
        public GetRAVStatusRequestBody() {
        }
        
        public GetRAVStatusRequestBody(string ravID) {
            this.ravID = ravID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetRAVStatusResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetRAVStatusResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.GetRAVStatusResponseBody Body;
        
        public GetRAVStatusResponse() {
        }
        
        public GetRAVStatusResponse(ServiceReference1.GetRAVStatusResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetRAVStatusResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetRAVStatusResult;
        
        public GetRAVStatusResponseBody() {
        }
        
        public GetRAVStatusResponseBody(string GetRAVStatusResult) {
            this.GetRAVStatusResult = GetRAVStatusResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class AbandonVerificationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="AbandonVerification", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.AbandonVerificationRequestBody Body;
        
        public AbandonVerificationRequest() {
        }
        
        public AbandonVerificationRequest(ServiceReference1.AbandonVerificationRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class AbandonVerificationRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string inviteID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string lockToken;
        
        public AbandonVerificationRequestBody() {
        }
        
        public AbandonVerificationRequestBody(string inviteID, string lockToken) {
            this.inviteID = inviteID;
            this.lockToken = lockToken;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class AbandonVerificationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="AbandonVerificationResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.AbandonVerificationResponseBody Body;
        
        public AbandonVerificationResponse() {
        }
        
        public AbandonVerificationResponse(ServiceReference1.AbandonVerificationResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class AbandonVerificationResponseBody {
        
        public AbandonVerificationResponseBody() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class OnlineStatusRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="OnlineStatus", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.OnlineStatusRequestBody Body;
        
        public OnlineStatusRequest() {
        }
        
        public OnlineStatusRequest(ServiceReference1.OnlineStatusRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class OnlineStatusRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string circleID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customerID;
        
        public OnlineStatusRequestBody() {
        }
        
        public OnlineStatusRequestBody(string circleID, string customerID) {
            this.circleID = circleID;
            this.customerID = customerID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class OnlineStatusResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="OnlineStatusResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.OnlineStatusResponseBody Body;
        
        public OnlineStatusResponse() {
        }
        
        public OnlineStatusResponse(ServiceReference1.OnlineStatusResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class OnlineStatusResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ServiceReference1.PeerStatus[] OnlineStatusResult;
        
        public OnlineStatusResponseBody() {
        }
        
        public OnlineStatusResponseBody(ServiceReference1.PeerStatus[] OnlineStatusResult) {
            this.OnlineStatusResult = OnlineStatusResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class StorePublicKeyRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="StorePublicKey", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.StorePublicKeyRequestBody Body;
        
        public StorePublicKeyRequest() {
        }
        
        public StorePublicKeyRequest(ServiceReference1.StorePublicKeyRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class StorePublicKeyRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string deviceID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string publicKey;
        
        public StorePublicKeyRequestBody() {
        }
        
        public StorePublicKeyRequestBody(string deviceID, string publicKey) {
            this.deviceID = deviceID;
            this.publicKey = publicKey;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class StorePublicKeyResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="StorePublicKeyResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.StorePublicKeyResponseBody Body;
        
        public StorePublicKeyResponse() {
        }
        
        public StorePublicKeyResponse(ServiceReference1.StorePublicKeyResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class StorePublicKeyResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string StorePublicKeyResult;
        
        public StorePublicKeyResponseBody() {
        }
        
        public StorePublicKeyResponseBody(string StorePublicKeyResult) {
            this.StorePublicKeyResult = StorePublicKeyResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetEncryptedMessagesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetEncryptedMessages", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.GetEncryptedMessagesRequestBody Body;
        
        public GetEncryptedMessagesRequest() {
        }
        
        public GetEncryptedMessagesRequest(ServiceReference1.GetEncryptedMessagesRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetEncryptedMessagesRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string deviceID;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int sinceMsgID;
        
        public GetEncryptedMessagesRequestBody() {
        }
        
        public GetEncryptedMessagesRequestBody(string deviceID, int sinceMsgID) {
            this.deviceID = deviceID;
            this.sinceMsgID = sinceMsgID;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetEncryptedMessagesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetEncryptedMessagesResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.GetEncryptedMessagesResponseBody Body;
        
        public GetEncryptedMessagesResponse() {
        }
        
        public GetEncryptedMessagesResponse(ServiceReference1.GetEncryptedMessagesResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetEncryptedMessagesResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetEncryptedMessagesResult;
        
        public GetEncryptedMessagesResponseBody() {
        }
        
        public GetEncryptedMessagesResponseBody(string GetEncryptedMessagesResult) {
            this.GetEncryptedMessagesResult = GetEncryptedMessagesResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class SendEncryptedMessageRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SendEncryptedMessage", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.SendEncryptedMessageRequestBody Body;
        
        public SendEncryptedMessageRequest() {
        }
        
        public SendEncryptedMessageRequest(ServiceReference1.SendEncryptedMessageRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class SendEncryptedMessageRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string deviceID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string jsonMsgToSend;
        
        public SendEncryptedMessageRequestBody() {
        }
        
        public SendEncryptedMessageRequestBody(string deviceID, string jsonMsgToSend) {
            this.deviceID = deviceID;
            this.jsonMsgToSend = jsonMsgToSend;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class SendEncryptedMessageResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SendEncryptedMessageResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.SendEncryptedMessageResponseBody Body;
        
        public SendEncryptedMessageResponse() {
        }
        
        public SendEncryptedMessageResponse(ServiceReference1.SendEncryptedMessageResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class SendEncryptedMessageResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string SendEncryptedMessageResult;
        
        public SendEncryptedMessageResponseBody() {
        }
        
        public SendEncryptedMessageResponseBody(string SendEncryptedMessageResult) {
            this.SendEncryptedMessageResult = SendEncryptedMessageResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DoWebStuffWithCheckRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DoWebStuffWithCheck", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.DoWebStuffWithCheckRequestBody Body;
        
        public DoWebStuffWithCheckRequest() {
        }
        
        public DoWebStuffWithCheckRequest(ServiceReference1.DoWebStuffWithCheckRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class DoWebStuffWithCheckRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string circleid;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string data;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public byte[] signed;
        
        public DoWebStuffWithCheckRequestBody() {
        }
        
        public DoWebStuffWithCheckRequestBody(string circleid, string data, byte[] signed) {
            this.circleid = circleid;
            this.data = data;
            this.signed = signed;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DoWebStuffWithCheckResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DoWebStuffWithCheckResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.DoWebStuffWithCheckResponseBody Body;
        
        public DoWebStuffWithCheckResponse() {
        }
        
        public DoWebStuffWithCheckResponse(ServiceReference1.DoWebStuffWithCheckResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class DoWebStuffWithCheckResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string DoWebStuffWithCheckResult;
        
        public DoWebStuffWithCheckResponseBody() {
        }
        
        public DoWebStuffWithCheckResponseBody(string DoWebStuffWithCheckResult) {
            this.DoWebStuffWithCheckResult = DoWebStuffWithCheckResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DoWebStuffRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DoWebStuff", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.DoWebStuffRequestBody Body;
        
        public DoWebStuffRequest() {
        }
        
        public DoWebStuffRequest(ServiceReference1.DoWebStuffRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class DoWebStuffRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string circleid;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string data;
        
        public DoWebStuffRequestBody() {
        }
        
        public DoWebStuffRequestBody(string circleid, string data) {
            this.circleid = circleid;
            this.data = data;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DoWebStuffResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DoWebStuffResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.DoWebStuffResponseBody Body;
        
        public DoWebStuffResponse() {
        }
        
        public DoWebStuffResponse(ServiceReference1.DoWebStuffResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class DoWebStuffResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string DoWebStuffResult;
        
        public DoWebStuffResponseBody() {
        }
        
        public DoWebStuffResponseBody(string DoWebStuffResult) {
            this.DoWebStuffResult = DoWebStuffResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DownloadRequestRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DownloadRequest", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.DownloadRequestRequestBody Body;
        
        public DownloadRequestRequest() {
        }
        
        public DownloadRequestRequest(ServiceReference1.DownloadRequestRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class DownloadRequestRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string name;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string email;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string phone;
        
        public DownloadRequestRequestBody() {
        }
        
        public DownloadRequestRequestBody(string name, string email, string phone) {
            this.name = name;
            this.email = email;
            this.phone = phone;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DownloadRequestResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DownloadRequestResponse", Namespace="http://tempuri.org/", Order=0)]
        public ServiceReference1.DownloadRequestResponseBody Body;
        
        public DownloadRequestResponse() {
        }
        
        public DownloadRequestResponse(ServiceReference1.DownloadRequestResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class DownloadRequestResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string DownloadRequestResult;
        
        public DownloadRequestResponseBody() {
        }
        
        public DownloadRequestResponseBody(string DownloadRequestResult) {
            this.DownloadRequestResult = DownloadRequestResult;
        }
    }
}
