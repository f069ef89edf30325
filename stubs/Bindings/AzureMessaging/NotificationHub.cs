// Stand-in for Azure Notification Hubs (Xamarin.Azure.NotificationHubs.Android, WindowsAzure.Messaging): registrations
// are kept here with an id made here; nothing is sent to Azure.
using System;
using System.Collections.Generic;
using Android.Content;

namespace WindowsAzure.Messaging
{
    public class NotificationHub : Java.Lang.Object
    {
        public static readonly List<Registration> Registrations = new List<Registration>();

        /// <summary>
        /// The connection string and context are ignored; Azure's NotificationHub uses the
        /// connection string to authorise its calls to the hub.
        /// </summary>
        public NotificationHub(string notificationHubPath, string connectionString, Context context)
        {
            NotificationHubPath = notificationHubPath;
        }

        public string NotificationHubPath { get; }

        public Registration Register(string pnsHandle, params string[] tags)
        {
            return Keep(new Registration(pnsHandle, tags));
        }

        public TemplateRegistration RegisterTemplate(string pnsHandle, string templateName, string template, params string[] tags)
        {
            return Keep(new TemplateRegistration(pnsHandle, templateName, template, tags));
        }

        T Keep<T>(T registration) where T : Registration
        {
            lock (Registrations)
                Registrations.Add(registration);
            return registration;
        }
    }

    public class Registration : Java.Lang.Object
    {
        internal Registration(string pnsHandle, string[] tags)
        {
            PNSHandle = pnsHandle;
            Tags = tags ?? new string[0];
            RegistrationId = Guid.NewGuid().ToString();
        }

        public string PNSHandle { get; }
        public string RegistrationId { get; }
        public IList<string> Tags { get; }
    }

    public class TemplateRegistration : Registration
    {
        internal TemplateRegistration(string pnsHandle, string templateName, string template, string[] tags) : base(pnsHandle, tags)
        {
            TemplateName = templateName;
            BodyTemplate = template;
        }

        public string TemplateName { get; }
        public string BodyTemplate { get; }
    }
}
