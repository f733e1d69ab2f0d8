// Stand-in for the real CircleSupport.asmx web service: serves its SOAP contract on the --urls it
// is given (127.0.0.1 only), keeping its state in memory; customers, app keys and the blob
// connection string come from appsettings.json. On the same address it serves the invite site
// (Invite.ashx, also over https), what an outside system posts to a circle (PostToCircle), and
// GET /outbox: the mail, SMS and tickets it recorded instead of sending.
using CircleSupportServer;
using MessagesPCL;
using Newtonsoft.Json;
using SoapCore;

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
var inviteSiteCert = InviteSiteTls.CreateTrustedCertificate();
builder.WebHost.ConfigureKestrel(k => k.ConfigureEndpointDefaults(l => l.Use(InviteSiteTls.OnSamePort(inviteSiteCert))));
builder.Services.AddSoapCore();
var service = new CircleSupportService(builder.Configuration.GetSection("CircleSupport"));
builder.Services.AddSingleton<ICircleSupport>(service);

var app = builder.Build();
app.Lifetime.ApplicationStopping.Register(() => InviteSiteTls.Untrust(inviteSiteCert));
((IEndpointRouteBuilder)app).UseSoapEndpoint<ICircleSupport>(o =>
{
    o.Path = "/CircleSupport.asmx";
    o.EncoderOptions = new[] { new SoapEncoderOptions() };
    o.SoapSerializer = SoapSerializer.XmlSerializer;
});
app.MapPost("/Invite.ashx", async (HttpRequest request) =>
    Results.Text(JsonConvert.SerializeObject(service.InviteSite(request.Query["t"], await new StreamReader(request.Body).ReadToEndAsync())), "application/json"));
app.MapPost("/PostToCircle", async (HttpRequest request) =>
    Results.Text(JsonConvert.SerializeObject(service.PostToCircle(JsonConvert.DeserializeObject<PostToCircle>(await new StreamReader(request.Body).ReadToEndAsync()))), "application/json"));
app.MapGet("/outbox", () => Results.Text(JsonConvert.SerializeObject(service.Outbox.ToArray()), "application/json"));
app.Run();
