// Stand-in for the SMS code service that the sign-in calls: for an 11-digit number it makes a
// random 6-digit code and prints the message it would send; any other number is refused.
using System;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

WebApplication app = WebApplication.Create(args);

app.MapGet("/weixin/sendcode.php", (string tel) =>
{
    if (tel == null || !Regex.IsMatch(tel, "^[0-9]{11}$"))
    {
        return Results.Json(new { sta = "400" });
    }

    string code = Random.Shared.Next(1000000).ToString("D6");
    Console.WriteLine($"SMS to {tel}: {code}");
    return Results.Json(new { sta = "200", code });
});

app.Run();
