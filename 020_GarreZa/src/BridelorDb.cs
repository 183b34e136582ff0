/*
 * Sends a free-text note, tagged with the configured trail email address and the running
 * application version, as a JSON POST to a remote notes endpoint. The call is fire-and-forget: it
 * reads the reply, returns nothing and swallows any exception.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using Calsavex.AppFactory;
using Newtonsoft.Json;
using Bridelor.Core;
using GarreZa.Settings.Service;

namespace GarreZa
{
    public static class BridelorDb
    {
        public static async void AddHubspotNoteToCurrentTrailContact(string note)
        {
            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("text/plain"));
                client.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type",
                    "application/x-www-form-urlencoded; charset=utf-8");

                var hubspotAddNoteToContactRequest = new HubspotAddNoteToContactRequest();
                // Requires that LoadAppSettings has already run; while LoadedAppSettings is still
                // null this line throws, and the empty catch drops the note without sending
                // anything.
                hubspotAddNoteToContactRequest.EmailAddress =
                    AppServices.GetService<IAppSettingsService>().LoadedAppSettings.TrailEmailAddress;
                hubspotAddNoteToContactRequest.GarreZaVersion = Global.CurrentAppVersion.ToString();
                hubspotAddNoteToContactRequest.Note = note;
                string _url = "https://notes-db.example/api/HubspotAddNoteToContact";
                // The request object is serialized as the JSON body, and the reply text is then
                // parsed with Newtonsoft into the response type.
                var response = await client.PostAsJsonAsync(_url, hubspotAddNoteToContactRequest);
                var httpResponseMessage = response;
                var resultString = httpResponseMessage.Content.ReadAsStringAsync().Result;
                HubspotAddNoteToContactResponse result =
                    JsonConvert.DeserializeObject<HubspotAddNoteToContactResponse>(resultString);
                string.IsNullOrEmpty(result.Error);
            }
            catch (Exception)
            {
            }
        }
    }
}
