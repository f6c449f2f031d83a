using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Diagnostics;



namespace com.honeywell.guardian.LocationDataService {
	/// <summary>
	/// WCF service's interface
	/// </summary>
	[ServiceContract]
	public interface IService
	{
		/// <summary>
		/// Declaring CustomFaultException as a fault contract lets the service return it as a typed
		/// SOAP fault. Without it, WCF clients would see only a generic fault.
		/// </summary>
		[FaultContract(typeof(CustomFaultException))]
		[OperationContract]
		uint InitializeApp();
		
	}



	#region Service access related classes

	#region Enums
	[DataContract]
	public enum EnumUIModes : int
	{
		[DataMember]
		Monitor = 0,
		[DataMember]
		Configure = 1
	}

	[DataContract]
	public enum EnumDeviceSearchType : int
	{
		[DataMember]
		Unknown = 0,
		[DataMember]
		DeviceMACID = 1,
		[DataMember]
		DeviceSerialNumber = 2,
		[DataMember]
		DeviceOperatorID = 3
	}

	[DataContract]
	public enum EnumEventType : int
	{
		[DataMember]
		Unknown = 0,
		[DataMember]
		Info = 1,
		[DataMember]
		Fault = 2,
		[DataMember]
		Warning = 3,
		[DataMember]
		Alarm = 4,
		[DataMember]
		LMEvent = 5,
        [DataMember]
        DeviceConnEvent = 6
	}

	[DataContract]
	public enum EnumMessageType : int
	{
		[DataMember]
		Message = 0,
		[DataMember]
		Ack = 1
	}

	[DataContract]
	public enum EnumTextMessageDirection : int
	{
		[DataMember]
		LMToDevice = 0,
		[DataMember]
		DeviceToLM = 1
	}

	[DataContract]
	public enum EnumTextMessageDeliveryStatus : int
	{
		[DataMember]
		InQueue = 0,
		[DataMember]
		NotDelivered = 1,
		[DataMember]
		Delivered = 2
	}

	/// <summary>
	/// Values match EnumDeviceStatus one for one (0 to 4), plus NOT_APPLICABLE in place of Unknown.
	/// Keep the two in step if either changes.
	/// </summary>
	public enum EnumAlarmStatusDerived : int
	{
		NOT_APPLICABLE = 0,
		NORMAL = 1,
		ALARM = 2,
		FAULT = 3,
		ALARM_AND_FAULT = 4
	}

	public enum EnumTxStatus : int
	{
		NEW = 0,
		SENT = 1,
		FAILED = 2
	}

	/// <summary>
	/// Numbering starts at 1, so default(EnumDeviceMode), which is 0, is not a named member. A zero
	/// value therefore means unset.
	/// </summary>
	public enum EnumDeviceMode : int
	{
		InfrastructureMode = 1,
		EAMode = 2,
		IRMode = 3
	}

	[DataContract]
	public enum EnumLMModes : int
	{
		[DataMember]
		Infrastructure = 0,
		[DataMember]
		Adhoc = 1
	}


	public enum EnumLanguage : int
	{
		English = 0,
		French = 1,
		German = 2,
		Italian = 3,
		Spanish=4,
		Dutch=5,
		Portuguese=6,
		Greek=7,
		Mandarin=8
	}

	[DataContract]
	public enum EnumUIUnit : int
	{
		[DataMember]
		Meter = 0,
		[DataMember]
		Feet = 1
	}

	/// <summary>
	/// Panic and Mandown sit at 201 and 202, apart from the gas alarm codes 1 to 6. Adding gas
	/// alarm codes below 201 keeps the two groups distinct.
	/// </summary>
	[DataContract]
	public enum EnumAlarmType : int
	{
		[DataMember]
		UnSpecified = 0,
		[DataMember]
		Alarm1 = 1,
		[DataMember]
		Alarm2 = 2,
		[DataMember]
		TWA = 3,
		[DataMember]
		STEL = 4,
		[DataMember]
		HeatStress = 5,
		[DataMember]
		OverLimit = 6,
        [DataMember]
        Panic = 201,
        [DataMember]
        Mandown = 202
	}

	[DataContract]
	public enum EnumDeviceAssignmentType : int
	{
		[DataMember]
		Device = 0,
		[DataMember]
		UAA = 1,
	}


	/// <summary>
	/// These integers identify message kinds exchanged with clients. Append new kinds at the end
	/// rather than renumbering existing ones.
	/// </summary>
	[DataContract]
	public enum EnumMessage : int
	{
		[DataMember]
		Unknown = 0,
		[DataMember]
		DeviceLocation = 1,
		[DataMember]
		DeviceConfigUpdate = 2,
		[DataMember]
		DeviceRealTimeStateChange = 3,
		[DataMember]
		DeviceChatMessage = 4,
		[DataMember]
		ActiveEvent = 5,
		[DataMember]
		HMIEvent = 6,
		[DataMember]
		DeviceExit = 7,
		[DataMember]
		DeviceSummary = 8,
		[DataMember]
		DeviceBadLocAndAlarmEvent = 9,
		[DataMember]
		DeviceStatusChanged = 10,
		[DataMember]
		DeviceSpecialEvent = 11,
		[DataMember]
		GetNotificationAboutDevices = 12,
		[DataMember]
		HideDevicesClientInvisibleReg = 13,
		[DataMember]
		UpdateTreeviewStatus = 14,
		[DataMember]
		UpdateESOS = 15,
		[DataMember]
		UpdateClientWithUngracefulExitDevices = 16,
		[DataMember]
		UpdateAlarmOrigin = 17,
		[DataMember]
		RefreshAlarmOrigin = 18,
		[DataMember]
		UpdateLMTextMessageDeliveryStatus = 19,
		[DataMember]
		UpdateExitedDeviceEvents = 20,
        [DataMember]
        AreaSummary = 21
	}

	[DataContract]
	public enum EnumDeviceStatus : int
	{
		[DataMember]
		Unknown = 0,
		[DataMember]
		Normal = 1,
		[DataMember]
		Alarm = 2,
		[DataMember]
		Fault = 3,
		[DataMember]
		AlarmAndFault = 4
	}

	[DataContract]
	public enum EnumSOSPanicType : int
	{
		[DataMember]
		PanicUserInitiated = 0,
		[DataMember]
		PanicManDownCondition = 1
	}

	/// <summary>
	/// Values jump from 2 to 10. Treat them as fixed codes, not as a count or an array index.
	/// </summary>
	[DataContract]
	public enum EnumDeviceType : int
	{
		[DataMember]
		Unknown = 0,
		[DataMember]
		MULTI_GAS_SENSOR = 1,
		[DataMember]
		FIXED_MULTI_GAS_SENSOR = 2,
        [DataMember]
        SINGLE_GAS_SENSOR = 10,
        [DataMember]
        FIXED_SINGLE_GAS_SENSOR = 11
	}

	[DataContract]
	public enum EnumDeviceState : int
	{
		[DataMember]
		Connected = 0,
		[DataMember]
		GracefulExit = 1,
		[DataMember]
		UnGracefulExit = 2
	}

	public enum EnumDeviceConnectionState : int
	{
		Connected = 0,
		OffLine = 1
	}

	public enum EnumDeviceGracefulExitReason : int
	{
		Unknown = 0,
		NormalExit = 1
	}

	[DataContract]
	public enum EnumLMEventType : int
	{
		[DataMember]
		ActiveEvent = 0,
		[DataMember]
		HMIEvent = 1,
		[DataMember]
		LoggedEvent = 2
	}

	/// <summary>
	/// The values are 2, 3, 7 and 15, not a sequence. Do not iterate or index by them.
	/// </summary>
	public enum EnumAreaLevelTypes : int
	{
		Site = 2,
		Level1 = 3,
		Level2 = 7,
		Level2V = 15
	}

	/// <summary>
	/// Neither member is 0, so an unset field holds a value that matches neither byte order.
	/// </summary>
	public enum EnumEndianess : int
	{
		BigEndian = 1,
		LittleEndian = 2
	}

	public enum EnumMsgType : int
	{
		NORMAL_TXT_MSG = 1,
		PRIORITY_ACK_TXT_MSG = 2,
		ESOS_ACK_TXT_MSG = 3
	}

	public enum EnumDIMReqInvoker : int
	{
		EthernetComm = 0,
		DIMMoniker = 1
	}

	/// <summary>
	/// These integers identify gas protocol message kinds. Changing a value breaks the mapping for
	/// already encoded messages.
	/// </summary>
	[DataContract]
	public enum EnumGasMessageType : int
	{
		[DataMember]
		Unknown = 0,
		[DataMember]
		DeviceConnectionRequest = 1,
		[DataMember]
		DeviceConfigRequest = 2,
		[DataMember]
		DeviceConfigUpdate = 3,
		[DataMember]
		DeviceRealTimeStatus = 4,
		[DataMember]
		DeviceTextMessage = 5,
		[DataMember]
		DeviceESOSMessage = 6,
		[DataMember]
		DeviceEvent = 7,
		[DataMember]
		DeviceExitRequest = 8,
		[DataMember]
		LMTextMessage = 9,

		[DataMember]
		// Health Packet
		HealthPacket = 10
	}


	/// <summary>
	/// Unspecified = 0 is the default, so a new instance targets no module until it is set.
	/// </summary>
	public enum EnumDestinationModule : int
	{
        Unspecified = 0,
        GasManager = 1,
        LocationParser = 2
	}

	/// <summary>
	/// Struct for message delivery report
	/// </summary>
	public struct MsgDeliveryReport
	{
		/// <summary>
		/// This struct holds only a reference to the table, so copies of the struct share and
		/// mutate the same Hashtable.
		/// </summary>
		public System.Collections.Hashtable objHtToList;

		public enum Status : int
		{
			MESSAGE_DELIVERED = 1,
			MESSAGE_LOST = 2
		};


	}
	#endregion Enums

	#region Structs
	/// <summary>
	/// Copying this struct copies the StringBuilder reference. Appends made through one copy show
	/// in every copy.
	/// </summary>
	public struct SendMessage
	{
		public UInt32 uintToList;

		public System.Text.StringBuilder strbldMessage;

	}

	public struct SendMessageList
	{
		public System.Collections.Hashtable objHtToList;

		public System.Text.StringBuilder strbldMessage;

	}
	#endregion Structs

	#endregion Service access related classes


	#region GenericInterfaces

	#region Generic Delegates

	/// <summary>
	/// The device ID is 64-bit here, while the ID fields in LTHeader and IPMessage are 32-bit.
	/// </summary>
	public delegate void MessageReceived(UInt64 piulngDeviceID, byte[] pibytarrMessageData, DateTime pidtMessageDateTime);

	#endregion GenericDelegates


	#region Gas Manager

	/// <summary>
	/// Pack = 1 removes padding, so offsets are fixed: ushMsgType 0, ushMsgLength 2, ushSeqNum 4,
	/// bytManufacturerId 6, bytDeviceType 7, uintDeviceID 8, uintIXIPAddress 12. 2+2+2+1+1+4+4 = 16
	/// bytes, which equals Size. Adding or reordering fields shifts every later offset.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1, Size = 16)]
	internal struct LTHeader
	{
		public UInt16 ushMsgType;
		public UInt16 ushMsgLength;
		public UInt16 ushSeqNum;
		public Byte bytManufacturerId;
		public Byte bytDeviceType;
		public UInt32 uintDeviceID;
		public UInt32 uintIXIPAddress;
	}


	/// <summary>
	/// This is the contract for the component that turns device gas and location SDUs into
	/// DeviceMessage and Location objects and handles text message traffic.
	/// </summary>
	public interface IGasManager
	{
		/// <summary>
		/// Initialize Gas Manager
		/// </summary>
		/// <returns></returns>
		UInt32 InitGasManager();

		/// <summary>
		/// Event for updating status of device to be UI Validate becasue Device has sent a Ungraceful Exit Message
		/// </summary>
		event DeviceGraceFulExit DeviceGraceFulExit;

		/// <summary>
		/// Event for updating status of device to connected state.
		/// </summary>
		event DeviceConnection DeviceConnected;

		/// <summary>
		/// Device Connection Request. Updates the device info and database.
		/// </summary>
		/// <param name="piuintDeviceId">Device's ID</param>
		/// <param name="e">EventArgs</param>
		/// <returns>Code to be send as acknowledgement</returns>
		UInt32 GasManager_DeviceConnected(UInt64 piuintDeviceId, EventArgs e);

		/// <summary>
		/// Process New Text Message received fromm UI
		/// </summary>
		/// <param name="objChatMessage">ChatMessage which needs to be processed</param>
		/// <returns>Error code as 0 for success, -1 for failure</returns>
		UInt32 ProcessNewLMMessage(ChatMessage objChatMessage);

		/// <summary>
		/// Processes Gas Collection Individual SDU of the Gas Data. The data is made available piecewise in the Parser by 
		/// <see cref="GasDataParser.ParseDeviceGasDataMessage"/> for each SDU.
		/// </summary>
		/// <param name="pibytarrGasSDU">The Gas data SDUs of the Device</param>
		/// <param name="piuintDeviceID">Device ID</param>
		/// <param name="pistrDevIPAddr">Device's IP Address</param>
		/// <param name="piuintSeqNum">Current Packet's Seq Number</param> 
		/// <param name="objDeviceMessage">Device Message containing parsed data.</param>
		/// <returns>Transport Report's Code to be sent from Parser to DIM that is responding back to the Device.</returns>
		UInt32 ProcessDeviceGasData(Byte[] pibytarrGasSDU, UInt64 piuintDeviceID, string pistrDevIPAddr, UInt16 piuintSeqNum, out DeviceMessage objDeviceMessage);

		/// <summary>
		/// Process each Location SDU in the Location Collection Message. The location sdu are made available by the Parser to 
		/// Gas Manager piece wise.
		/// </summary>
		/// <param name="pibytarrLocationSDU">Location SDU to be processed </param>
		/// <param name="piuintDeviceID">Device ID </param>
		/// <param name="objLocationRSSI">Location RSSI structure that will be used by the Location Algorithm</param>
		/// <returns>Error Code, 0 for success, 1 for error.</returns>
		UInt32 ComputeLocation(Byte[] pibytarrLocationSDU, UInt64 piuintDeviceID, out Location objLocationRSSI);

		/// <summary>
		/// Adds the DevMessage and LocationMessage to the LocationManager's Location Algo queue
		/// </summary>
		/// <param name="objGasDeviceMessage">Device Message</param>
		/// <param name="objLocationRSSI">Location RSSI structure that will be used by the Location Algorithm </param>
		void AddDeviceMessageToQueue(DeviceMessage objGasDeviceMessage, Location objLocationRSSI);

		/// <summary>
		/// Sends Text message from LM to Device.
		/// </summary>
		/// <param name="piobjLstChatMessage">Chat message object containing the text and recepient and sender</param>
		/// <returns></returns>
		UInt32 SendMessage(List<ChatMessage> piobjLstChatMessage);


		/// <summary>
		/// Updates the delivery status of a Chat Message based on the received Ack, or not number of resend
		/// </summary>
		/// <param name="piuintSeqNum">Sequence number to be used for updation</param>
		/// <param name="piuintDeviceId">Device to which the text message was sent</param>
		/// <returns>Message deliver Status</returns>
		EnumTextMessageDeliveryStatus UpdateMessageDeliveryStatus(UInt16 piuintSeqNum, UInt64 piuintDeviceId);

	}

	#endregion

	#region Device Interface Manager

	/// <summary>
	/// The device ID is passed as 64-bit. A UInt32 return lets the handler give a code back to the
	/// raiser.
	/// </summary>
	public delegate UInt32 DeviceConnection(UInt64 piuintDeviceID, EventArgs e);
	/// <summary>
	/// With several subscribers, only the last handler's return value and out DeviceMessage reach
	/// the raiser. Earlier results are lost.
	/// </summary>
	public delegate UInt32 DeviceGraceFulExit(UInt64 piuintDeviceID, Byte[] pibytarrDevExit, out DeviceMessage objDeviceMessage);
	/// <summary>
	/// Only the last subscriber's return value and out value reach the raiser. piblnIsMsgsPending
	/// is passed so the handler can tell whether messages were still queued at exit.
	/// </summary>
	public delegate UInt32 DeviceUnGracefulExit(DeviceInfo piobjDeviceInfo, DateTime pidtLatestStatusTimeStamp, Boolean piblnIsMsgsPending, out DeviceMessage objDeviceMessage);

        public delegate UInt32 DeviceConnectionRequest(UInt64 piuintDeviceID, Byte[] pibytarrDevConnReq);

	/// <summary>
	/// This is the contract for the device interface manager. It starts and stops the transport,
	/// raises ungraceful exit and delivery events, and sends ESOS acks, text messages and config
	/// requests as TLV byte arrays.
	/// </summary>
	public interface IDIM
	{
		UInt32 StartManager();

		uint StopServer();

		event DeviceUnGracefulExit DeviceUnGraceFulExit;
		
		event EventHandler MessageDelivered;

		/// <summary>
		/// The byte array must already be TLV encoded. This member only sends it with the given
		/// message info.
		/// </summary>
		void SendESOSAck(UInt64 uintDeviceID, IXMessageInfo stMessageInfo, Byte[] bytarrESOSTLV);

		void SendTextMessage(UInt64 uintDeviceID, IXMessageInfo stMessageInfo, Byte[] bytarrLMTextMsgTLV);

		void SendDeviceConfigRequest(UInt64 uintDeviceID, Byte[] bytarrConfigReqTLV);

	}

	#endregion

	#region IPMessage

	/// <summary>
	/// This is a value type with array fields. Copies share the same SDU arrays, so changing bytes
	/// through one copy shows in all of them.
	/// </summary>
	public struct IPMessage
	{
		public UInt32 uintDeviceID;

		public UInt64 ulngTimeStamp;

		public Byte[] bytarrLocationSDU;

		public Byte[] bytarrGasSDU;
	}

	#endregion

	#endregion GenericInterfaces
}
