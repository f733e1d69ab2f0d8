// Stand-in for the real CircleSupport.asmx web service: serves its SOAP contract on the --urls it
// is given (127.0.0.1 only), keeping its state in memory; customers, app keys and the blob
// connection string come from appsettings.json.
using CircleSupportServer;
using SoapCore;

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
builder.Services.AddSoapCore();
builder.Services.AddSingleton<ICircleSupport>(new CircleSupportService(builder.Configuration.GetSection("CircleSupport")));

var app = builder.Build();
((IEndpointRouteBuilder)app).UseSoapEndpoint<ICircleSupport>(o =>
{
    o.Path = "/CircleSupport.asmx";
    o.EncoderOptions = new[] { new SoapEncoderOptions() };
    o.SoapSerializer = SoapSerializer.XmlSerializer;
});
app.Run();
