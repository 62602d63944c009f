// Stand-in for the native SelrafenCam SDK and the cameras it drives: it reads its cameras and their
// parameters from the file named by SELRAFENCAM_CAMERAS and makes their frames and events itself.
#include <algorithm>
#include <cstdint>
#include <cstdlib>
#include <deque>
#include <fstream>
#include <map>
#include <memory>
#include <new>
#include <sstream>
#include <string>
#include <vector>

enum SelrafenCamErr
{
    STP_IPXCAM_SUCCESS = 0,
    STP_IPXCAM_NULL_POINTER = 1,
    STP_IPXCAM_ACCESS_DENIED = 2,
    STP_IPXCAM_NOT_FOUND = 3,
    STP_IPXCAM_WRONG_TYPE = 4,
    STP_IPXCAM_INVALID_ARGUMENT = 5,
    STP_IPXCAM_TIMEOUT = 6
};

struct _SelrafenImage
{
    uint32_t width;
    uint32_t height;
    uint8_t* imageData;
    uint64_t imageSize;
};

typedef void (*EventCallback)(uint32_t eventType, void* eventData, uint64_t eventSize, void* pPrivate);

const uint32_t GenICamEvent = 1002, CameraConnected = 1003, CameraDisconnected = 1004;

// The handlers registered on one interface, device or stream: one for each event type.
struct EventSource
{
    std::map<uint32_t, std::pair<EventCallback, void*>> handlers;

    void raise(uint32_t eventType, const std::string& data)
    {
        auto handler = handlers.find(eventType);
        if (handler != handlers.end())
            handler->second.first(eventType, (void*)data.data(), data.size(), handler->second.second);
    }
};

template <class T> struct List { std::vector<T*> items; };
template <class T> struct Cursor { std::vector<T*> items; size_t next = 0; };

namespace SelrafenCam
{
    enum InterfaceType { AllInterfaces = 0 };
    enum DeviceAccess { ReadOnly = 0, Control = 1, Exclusive = 2 };
    const char* const interfaceTypes[] = { "AllInterfaces", "GigEVision", "USB3Vision", "CoaXPress" };

    enum ParamKind { IntKind, FloatKind, BoolKind, StringKind, EnumKind, CommandKind };
    struct Parameter
    {
        std::string name;
        ParamKind kind;
        int64_t i = 0;   // int and bool values
        double f = 0;
        std::string s;   // string and enum values
        std::vector<std::string> entries;
    };

    struct Device;
}

namespace SelrafenGenParam
{
    struct Array { SelrafenCam::Device* device; };
    struct Param { SelrafenCam::Device* device; SelrafenCam::Parameter* parameter; };
}

namespace SelrafenCam
{
    struct Interface;

    struct Buffer
    {
        std::vector<uint8_t> data;
        _SelrafenImage image = {};
    };

    struct Stream
    {
        Device* device;
        std::vector<std::unique_ptr<Buffer>> buffers;
        std::deque<Buffer*> queue;
        bool running = false;
        int64_t remaining = 0;   // frames still allowed; -1: no limit
        uint64_t frame = 0;
        uint32_t width = 0, height = 0;
        EventSource events;
    };

    struct DeviceInfo
    {
        std::string serial;
        Interface* iface;
        std::map<std::string, Parameter> params;
        std::vector<Device*> devices;
        ~DeviceInfo();
    };

    struct Device
    {
        DeviceInfo* info;
        DeviceAccess access;
        SelrafenGenParam::Array array{ this };
        std::map<std::string, SelrafenGenParam::Param> params;
        std::vector<Stream*> streams;
        EventSource events;

        ~Device()
        {
            for (Stream* stream : streams)
                delete stream;
        }
    };

    DeviceInfo::~DeviceInfo()
    {
        for (Device* device : devices)
            delete device;
    }

    struct Interface
    {
        int type;
        std::string name;
        std::vector<std::unique_ptr<DeviceInfo>> cameras;
        EventSource events;
    };

    struct System
    {
        int refs = 0;
        std::vector<std::unique_ptr<Interface>> interfaces;

        bool load(const char* path);
    };

    struct InterfaceRetriever : List<Interface> {};
    struct DeviceInfoRetriever : List<DeviceInfo> {};
    struct InterfaceEnumerator : Cursor<Interface> {};
    struct DeviceInfoEnumerator : Cursor<DeviceInfo> {};
    static_assert(sizeof(InterfaceRetriever) <= 64 && sizeof(DeviceInfoRetriever) <= 64,
                  "the wrapper allocates 64 bytes for a retriever");

    // Lines: "interface <Kind> <name>", "camera <serial>", then the camera's parameters
    // "int|float|bool|string <Name> <value>", "enum <Name> <value> <entry,entry,...>", "command <Name>".
    bool System::load(const char* path)
    {
        std::ifstream file(path);
        if (!file)
            return false;
        std::string line;
        while (std::getline(file, line))
        {
            std::istringstream in(line.substr(0, line.find('#')));
            std::string word, name;
            if (!(in >> word))
                continue;
            if (word == "interface")
            {
                std::string kind;
                in >> kind >> name;
                int type = 1;
                while (type < 4 && kind != interfaceTypes[type])
                    type++;
                if (type == 4 || name.empty())
                    return false;
                interfaces.emplace_back(new Interface{ type, name });
                continue;
            }
            if (interfaces.empty() || !(in >> name))
                return false;
            std::vector<std::unique_ptr<DeviceInfo>>& cameras = interfaces.back()->cameras;
            if (word == "camera")
            {
                cameras.emplace_back(new DeviceInfo{ name, interfaces.back().get() });
                continue;
            }
            if (cameras.empty())
                return false;
            Parameter p{ name };
            std::string entries;
            if (word == "int") { p.kind = IntKind; in >> p.i; }
            else if (word == "float") { p.kind = FloatKind; in >> p.f; }
            else if (word == "bool") { p.kind = BoolKind; bool b = false; in >> std::boolalpha >> b; p.i = b; }
            else if (word == "string") { p.kind = StringKind; in >> p.s; }
            else if (word == "enum") { p.kind = EnumKind; in >> p.s >> entries; }
            else if (word == "command") { p.kind = CommandKind; }
            else return false;
            if (in.fail())
                return false;
            std::istringstream entryList(entries);
            for (std::string entry; std::getline(entryList, entry, ',');)
                p.entries.push_back(entry);
            cameras.back()->params[name] = p;
        }
        return true;
    }
}

using namespace SelrafenCam;
using SelrafenGenParam::Param;

static System* theSystem = nullptr;

template <class E, class R> static E* begin(R* retriever)
{
    E* cursor = new E();
    cursor->items = retriever->items;
    return cursor;
}

template <class T> static T* next(Cursor<T>* cursor)
{
    return cursor->next < cursor->items.size() ? cursor->items[cursor->next++] : nullptr;
}

template <class T> static void erase(std::vector<T*>& items, T* item)
{
    items.erase(std::find(items.begin(), items.end(), item));
}

static Param* convert(Param* param, ParamKind kind, SelrafenCamErr* err)
{
    *err = param->parameter->kind == kind ? STP_IPXCAM_SUCCESS : STP_IPXCAM_WRONG_TYPE;
    return *err == STP_IPXCAM_SUCCESS ? param : nullptr;
}

static SelrafenCamErr writable(Param* param)
{
    return param->device->access == ReadOnly ? STP_IPXCAM_ACCESS_DENIED : STP_IPXCAM_SUCCESS;
}

// Sets the stream's frame size: the running acquisition's, else the camera's Width x Height now.
static SelrafenCamErr frameSize(Stream* stream)
{
    if (!stream->running)
    {
        std::map<std::string, Parameter>& params = stream->device->info->params;
        auto w = params.find("Width"), h = params.find("Height");
        if (w == params.end() || h == params.end())
            return STP_IPXCAM_NOT_FOUND;
        stream->width = (uint32_t)w->second.i;
        stream->height = (uint32_t)h->second.i;
    }
    return STP_IPXCAM_SUCCESS;
}

extern "C"
{
    System* SelrafenCam_GetSystem()
    {
        if (theSystem == nullptr)
        {
            theSystem = new System();
            const char* path = std::getenv("SELRAFENCAM_CAMERAS");
            if (path != nullptr && !theSystem->load(path))
            {
                delete theSystem;
                theSystem = nullptr;
                return nullptr;
            }
        }
        theSystem->refs++;
        return theSystem;
    }

    void SelrafenCam_SystemCloseSystem(System* system)
    {
        if (--system->refs == 0)
        {
            delete system;
            theSystem = nullptr;
        }
    }

    void SelrafenCam_InterfaceRetrieverConstruct(InterfaceRetriever* where, System* system, int type)
    {
        InterfaceRetriever* retriever = new (where) InterfaceRetriever();
        for (std::unique_ptr<Interface>& iface : system->interfaces)
            if (type == AllInterfaces || iface->type == type)
                retriever->items.push_back(iface.get());
    }

    InterfaceEnumerator* SelrafenCam_InterfaceRetrieverBegin(InterfaceRetriever* retriever) { return begin<InterfaceEnumerator>(retriever); }
    void SelrafenCam_InterfaceRetrieverDestroy(InterfaceRetriever* retriever) { retriever->~InterfaceRetriever(); }
    Interface* SelrafenCam_InterfaceEnumeratorNext(InterfaceEnumerator* cursor) { return next(cursor); }
    void SelrafenCam_InterfaceEnumeratorReleaseEnumerator(InterfaceEnumerator* cursor) { delete cursor; }

    void SelrafenCam_DeviceInfoRetrieverConstruct(DeviceInfoRetriever* where, Interface* iface)
    {
        DeviceInfoRetriever* retriever = new (where) DeviceInfoRetriever();
        for (std::unique_ptr<DeviceInfo>& camera : iface->cameras)
            retriever->items.push_back(camera.get());
    }

    DeviceInfoEnumerator* SelrafenCam_DeviceInfoRetrieverBegin(DeviceInfoRetriever* retriever) { return begin<DeviceInfoEnumerator>(retriever); }
    void SelrafenCam_DeviceInfoRetrieverDestroy(DeviceInfoRetriever* retriever) { retriever->~DeviceInfoRetriever(); }
    DeviceInfo* SelrafenCam_DeviceInfoEnumeratorNext(DeviceInfoEnumerator* cursor) { return next(cursor); }
    void SelrafenCam_DeviceInfoEnumeratorReleaseEnumerator(DeviceInfoEnumerator* cursor) { delete cursor; }

    void SelrafenCam_InterfaceRegisterEvent(Interface* iface, uint32_t eventType, EventCallback callback, void* pPrivate)
    {
        iface->events.handlers[eventType] = { callback, pPrivate };
    }

    // An Exclusive open of an open camera, or any open of a camera open Exclusive, is refused.
    Device* SelrafenCam_CreateDevice(DeviceInfo* info, DeviceAccess access, SelrafenCamErr* err)
    {
        for (Device* open : info->devices)
            if (access == Exclusive || open->access == Exclusive)
            {
                *err = STP_IPXCAM_ACCESS_DENIED;
                return nullptr;
            }
        Device* device = new Device{ info, access };
        info->devices.push_back(device);
        *err = STP_IPXCAM_SUCCESS;
        return device;
    }

    void SelrafenCam_DeviceDeleteDevice(Device* device)
    {
        erase(device->info->devices, device);
        delete device;
    }

    SelrafenGenParam::Array* SelrafenCam_DeviceGetCameraParameters(Device* device, SelrafenCamErr* err)
    {
        *err = STP_IPXCAM_SUCCESS;
        return &device->array;
    }

    void SelrafenCam_DeviceRegisterEvent(Device* device, uint32_t eventType, EventCallback callback, void* pPrivate)
    {
        device->events.handlers[eventType] = { callback, pPrivate };
    }

    Param* SelrafenCam_ArrayGetParam(SelrafenGenParam::Array* array, const char* name, SelrafenCamErr* err)
    {
        Device* device = array->device;
        auto parameter = device->info->params.find(name);
        if (parameter == device->info->params.end())
        {
            *err = STP_IPXCAM_NOT_FOUND;
            return nullptr;
        }
        *err = STP_IPXCAM_SUCCESS;
        return &(device->params[name] = Param{ device, &parameter->second });
    }

    Param* SelrafenCam_ParamToBooleanParam(Param* param, SelrafenCamErr* err) { return convert(param, BoolKind, err); }
    Param* SelrafenCam_ParamToCommandParam(Param* param, SelrafenCamErr* err) { return convert(param, CommandKind, err); }
    Param* SelrafenCam_ParamToEnumParam(Param* param, SelrafenCamErr* err) { return convert(param, EnumKind, err); }
    Param* SelrafenCam_ParamToFloatParam(Param* param, SelrafenCamErr* err) { return convert(param, FloatKind, err); }
    Param* SelrafenCam_ParamToIntParam(Param* param, SelrafenCamErr* err) { return convert(param, IntKind, err); }
    Param* SelrafenCam_ParamToStringParam(Param* param, SelrafenCamErr* err) { return convert(param, StringKind, err); }

    int64_t SelrafenCam_IntParamGetValue(Param* param) { return param->parameter->i; }
    double SelrafenCam_FloatParamGetValue(Param* param) { return param->parameter->f; }
    bool SelrafenCam_BooleanParamGetValue(Param* param) { return param->parameter->i != 0; }
    const char* SelrafenCam_StringParamGetValue(Param* param) { return param->parameter->s.c_str(); }
    const char* SelrafenCam_EnumParamGetValue(Param* param) { return param->parameter->s.c_str(); }

    SelrafenCamErr SelrafenCam_IntParamSetValue(Param* param, int64_t value)
    {
        SelrafenCamErr err = writable(param);
        if (err == STP_IPXCAM_SUCCESS)
            param->parameter->i = value;
        return err;
    }

    SelrafenCamErr SelrafenCam_FloatParamSetValue(Param* param, double value)
    {
        SelrafenCamErr err = writable(param);
        if (err == STP_IPXCAM_SUCCESS)
            param->parameter->f = value;
        return err;
    }

    SelrafenCamErr SelrafenCam_BooleanParamSetValue(Param* param, bool value)
    {
        SelrafenCamErr err = writable(param);
        if (err == STP_IPXCAM_SUCCESS)
            param->parameter->i = value;
        return err;
    }

    SelrafenCamErr SelrafenCam_StringParamSetValue(Param* param, const char* value)
    {
        SelrafenCamErr err = writable(param);
        if (err == STP_IPXCAM_SUCCESS)
            param->parameter->s = value;
        return err;
    }

    SelrafenCamErr SelrafenCam_EnumParamSetValue(Param* param, const char* value)
    {
        SelrafenCamErr err = writable(param);
        std::vector<std::string>& entries = param->parameter->entries;
        if (err == STP_IPXCAM_SUCCESS && std::find(entries.begin(), entries.end(), value) == entries.end())
            err = STP_IPXCAM_INVALID_ARGUMENT;
        if (err == STP_IPXCAM_SUCCESS)
            param->parameter->s = value;
        return err;
    }

    // Raises GenICamEvent on the device, with the command's name as data.
    SelrafenCamErr SelrafenCam_CommandParamExecute(Param* param)
    {
        SelrafenCamErr err = writable(param);
        if (err == STP_IPXCAM_SUCCESS)
            param->device->events.raise(GenICamEvent, param->parameter->name);
        return err;
    }

    Stream* SelrafenCam_DeviceGetStream(Device* device)
    {
        Stream* stream = new Stream{ device };
        device->streams.push_back(stream);
        return stream;
    }

    void SelrafenCam_StreamReleaseStream(Stream* stream)
    {
        erase(stream->device->streams, stream);
        delete stream;
    }

    void SelrafenCam_StreamRegisterEvent(Stream* stream, uint32_t eventType, EventCallback callback, void* pPrivate)
    {
        stream->events.handlers[eventType] = { callback, pPrivate };
    }

    Buffer* SelrafenCam_StreamCreateBuffer(Stream* stream, uint64_t size, SelrafenCamErr* err)
    {
        Buffer* buffer = new Buffer();
        buffer->data.resize(size);
        stream->buffers.emplace_back(buffer);
        *err = STP_IPXCAM_SUCCESS;
        return buffer;
    }

    // A buffer smaller than a frame is refused.
    SelrafenCamErr SelrafenCam_StreamQueueBuffer(Stream* stream, Buffer* buffer)
    {
        SelrafenCamErr err = frameSize(stream);
        if (err == STP_IPXCAM_SUCCESS && buffer->data.size() < (uint64_t)stream->width * stream->height)
            err = STP_IPXCAM_INVALID_ARGUMENT;
        if (err == STP_IPXCAM_SUCCESS)
            stream->queue.push_back(buffer);
        return err;
    }

    // Allows iNumFramesToAcquire frames (-1: no limit) of the camera's Width x Height; the
    // buffers queued before must hold such a frame.
    SelrafenCamErr SelrafenCam_StreamStartAcquisition(Stream* stream, int32_t iNumFramesToAcquire, int32_t iFlags)
    {
        stream->running = false;
        SelrafenCamErr err = frameSize(stream);
        for (Buffer* buffer : stream->queue)
            if (err == STP_IPXCAM_SUCCESS && buffer->data.size() < (uint64_t)stream->width * stream->height)
                err = STP_IPXCAM_INVALID_ARGUMENT;
        if (err == STP_IPXCAM_SUCCESS)
        {
            stream->running = true;
            stream->remaining = iNumFramesToAcquire;
            stream->frame = 0;
        }
        return err;
    }

    void SelrafenCam_StreamStopAcquisition(Stream* stream, int32_t iFlags)
    {
        stream->running = false;
    }

    // Fills the oldest queued buffer with the next frame: byte (x, y) of frame n is (n + x + y) & 0xFF.
    // With acquisition stopped, its count reached or no buffer queued, it times out at once.
    Buffer* SelrafenCam_StreamGetBuffer(Stream* stream, int32_t timeoutMs, SelrafenCamErr* err)
    {
        if (!stream->running || stream->remaining == 0 || stream->queue.empty())
        {
            *err = STP_IPXCAM_TIMEOUT;
            return nullptr;
        }
        Buffer* buffer = stream->queue.front();
        stream->queue.pop_front();
        if (stream->remaining > 0)
            stream->remaining--;
        uint32_t width = stream->width, height = stream->height;
        for (uint32_t y = 0; y < height; y++)
            for (uint32_t x = 0; x < width; x++)
                buffer->data[(uint64_t)y * width + x] = (uint8_t)((stream->frame + x + y) & 0xFF);
        buffer->image = { width, height, buffer->data.data(), (uint64_t)width * height };
        stream->frame++;
        *err = STP_IPXCAM_SUCCESS;
        return buffer;
    }

    _SelrafenImage* SelrafenCam_BufferGetImage(Buffer* buffer)
    {
        return &buffer->image;
    }

    // A control only tests call: unplugs (0) or replugs a camera, raising CameraDisconnected or
    // CameraConnected with its serial on its interface, its open devices and their streams.
    int SelrafenCamStub_SetConnected(const char* serial, int connected)
    {
        uint32_t eventType = connected ? CameraConnected : CameraDisconnected;
        if (theSystem == nullptr)
            return STP_IPXCAM_NOT_FOUND;
        for (std::unique_ptr<Interface>& iface : theSystem->interfaces)
            for (std::unique_ptr<DeviceInfo>& camera : iface->cameras)
                if (camera->serial == serial)
                {
                    iface->events.raise(eventType, serial);
                    for (Device* device : camera->devices)
                    {
                        device->events.raise(eventType, serial);
                        for (Stream* stream : device->streams)
                            stream->events.raise(eventType, serial);
                    }
                    return STP_IPXCAM_SUCCESS;
                }
        return STP_IPXCAM_NOT_FOUND;
    }
}
