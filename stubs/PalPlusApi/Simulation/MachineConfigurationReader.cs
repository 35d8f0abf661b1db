// Stand-in for the robot: the reader of the stand-in's configuration files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Telbezo.Palplus.Base.Messaging;
using Telbezo.Palplus.Base.Units;
using Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem;
using Telbezo.Palplus.Resources;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    internal static class MachineConfigurationReader
    {
        internal static readonly Uri RobotAddress = new Uri("pal://robot/");

        internal static List<MachineObject> Read(Stream stream, out MachineSystemInformation systemInformation,
                                                 out Dictionary<string, string[]> methods)
        {
            XDocument document;
            try
            {
                document = XDocument.Load(stream);
            }
            catch (XmlException ex)
            {
                throw new InvalidDataException("The configuration is not valid XML: " + ex.Message, ex);
            }

            XElement robot = document.Root;
            if (robot.Name.LocalName != "Robot")
            {
                throw new InvalidDataException("The configuration's root element must be Robot.");
            }
            systemInformation = new MachineSystemInformation((string)robot.Attribute("name"),
                                                             (string)robot.Attribute("productVersion"),
                                                             (string)robot.Attribute("softwareVersion"))
            {
                Edition = (string)robot.Attribute("edition"),
                Encryption = (string)robot.Attribute("encryption"),
                ProtocolVersion = (string)robot.Attribute("protocolVersion"),
                RobotType = EnumValue(robot, "robotType", PALRobotType.Unknown),
                Region = (string)robot.Attribute("region"),
                Language = (string)robot.Attribute("language"),
                TimeZone = (string)robot.Attribute("timeZone"),
                ClockOffset = TimeSpan.Parse((string)robot.Attribute("clockOffset") ?? "0", CultureInfo.InvariantCulture),
                Messages = robot.Elements("Message").Select(m => (ISystemMessage)new SystemMessage(
                    EnumValue(m, "severity", MessageSeverity.Warning), Required(m, "text"))).ToList()
            };
            foreach (var head in robot.Elements("Head"))
            {
                bool left = Required(head, "side") == "Left";
                var toolHandling = EnumValue(head, "toolHandling", ToolHandlingBehavior.SatamNone);
                var features = EnumValue(head, "features", HeadSpecialFetures.None);
                if (left)
                {
                    systemInformation.ToolHandlingLeft = toolHandling;
                    systemInformation.HeadFeaturesLeft = features;
                }
                else
                {
                    systemInformation.ToolHandlingRight = toolHandling;
                    systemInformation.HeadFeaturesRight = features;
                }
            }
            var network = robot.Element("Network");
            if (network != null)
            {
                systemInformation.NetworkSettings = new MachineNetworkSettings
                {
                    UseDhcp = (bool?)network.Attribute("dhcp") ?? false,
                    IPAddress = (string)network.Attribute("ipAddress"),
                    SubnetMask = (string)network.Attribute("subnetMask"),
                    DefaultGateway = (string)network.Attribute("gateway"),
                    NameServer1 = (string)network.Attribute("nameServer1"),
                    NameServer2 = (string)network.Attribute("nameServer2"),
                    UseDynamicNameServers = (bool?)network.Attribute("dynamicNameServers") ?? false,
                    MacAddress = (string)network.Attribute("macAddress")
                };
            }
            methods = robot.Elements("Method").ToDictionary(m => Required(m, "name"), m => Items(m, "parameters"));

            var elements = new List<XElement>();
            var objects = new List<MachineObject>();
            ReadObjects(robot, Guid.Empty, RobotAddress, elements, objects);

            // References are resolved once all objects are known.
            var byName = objects.ToDictionary(o => o.Name);
            for (int i = 0; i < objects.Count; i++)
            {
                foreach (var parameter in elements[i].Elements("Parameter"))
                {
                    string name = Required(parameter, "name");
                    objects[i].Parameters[name] = ParameterValue(parameter, byName);
                }
            }
            return objects;
        }

        internal static Guid IdFromName(string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name)));
            }
        }

        internal static Uri AddressBelow(Uri parentAddress, string name)
        {
            return new Uri(parentAddress.AbsoluteUri.TrimEnd('/') + "/" + Uri.EscapeDataString(name));
        }

        private static void ReadObjects(XElement parent, Guid parentId, Uri parentAddress, List<XElement> elements, List<MachineObject> objects)
        {
            foreach (var element in parent.Elements("Object"))
            {
                string name = Required(element, "name");
                if (objects.Any(o => o.Name == name))
                {
                    throw new InvalidDataException("The object name " + name + " is used twice.");
                }
                Guid id = IdFromName(name);
                string idText = (string)element.Attribute("id");
                if (idText != null && !Guid.TryParse(idText, out id))
                {
                    throw new InvalidDataException("The id of object " + name + " is not a Guid.");
                }
                var machineObject = new MachineObject(id, name, Required(element, "description"), Items(element, "capabilities"),
                    parentId, AddressBelow(parentAddress, name), new Dictionary<string, object>())
                {
                    RequiredChildren = Items(element, "requires"),
                    IsMissing = (bool?)element.Attribute("missing") ?? false
                };
                elements.Add(element);
                objects.Add(machineObject);
                ReadObjects(element, id, machineObject.Address, elements, objects);
            }
        }

        private static object ParameterValue(XElement parameter, Dictionary<string, MachineObject> byName)
        {
            string reference = (string)parameter.Attribute("ref");
            if (reference != null)
            {
                if (!byName.TryGetValue(reference, out MachineObject target))
                {
                    throw new InvalidDataException("The parameter refers to the unknown object " + reference + ".");
                }
                return target.GetReference();
            }

            string value = Required(parameter, "value");
            string unit = (string)parameter.Attribute("unit");
            if (unit != null)
            {
                if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                {
                    throw new InvalidDataException("The value " + value + " with unit " + unit + " is not a number.");
                }
                return new Quantity(number, unit);
            }
            if (value == "true" || value == "false")
            {
                return value == "true";
            }
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int integer))
            {
                return integer;
            }
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double real))
            {
                return real;
            }
            return value;
        }

        private static T EnumValue<T>(XElement element, string attribute, T defaultValue) where T : struct
        {
            string value = (string)element.Attribute(attribute);
            if (value == null)
            {
                return defaultValue;
            }
            if (!Enum.TryParse(value, out T result))
            {
                throw new InvalidDataException("The value " + value + " of " + attribute + " is not a " + typeof(T).Name + ".");
            }
            return result;
        }

        private static string[] Items(XElement element, string attribute)
        {
            return ((string)element.Attribute(attribute) ?? string.Empty).Split(',').Select(n => n.Trim()).Where(n => n.Length > 0).ToArray();
        }

        private static string Required(XElement element, string attribute)
        {
            string value = (string)element.Attribute(attribute);
            if (string.IsNullOrEmpty(value))
            {
                throw new InvalidDataException("The " + element.Name.LocalName + " element lacks the attribute " + attribute + ".");
            }
            return value;
        }
    }
}
