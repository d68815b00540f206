/*
 * Stand-in for the native payment SDKs that 001 (360Lysdk) and 002 (LYSDK2.dll) wrap, and for the
 * kernel32 LoadLibrary that the wrappers call to preload them. There is no store or account here:
 * every payment answers unpaid, sign-in is refused and no one is logged in. Struct sizes are checked
 * against the layouts the wrappers marshal (Pack = 1, UTF-16 text).
 */
#include <stddef.h>
#include <stdint.h>
#include <string.h>

typedef uint16_t wchar16;

#pragma pack(push, 1)
typedef struct {
    uint32_t dwSize;
    wchar16 wszAppId[128];
    uint64_t u64Qid;
} EnvInfo;

typedef struct {
    uint32_t dwSize;
    wchar16 wszOrderId[40];
    uint32_t dwAmount;
    int64_t tOrderCreateTime;
    wchar16 wszUserId[40];
    wchar16 wszProductId[40];
    wchar16 wszProductDescription[400];
    wchar16 wszAttach[128];
    uint32_t dwDeductionType;
    uint32_t dwDeductionAmount;
    uint32_t dwDeductionPeriod;
    int64_t tFirstDeductionTime;
    wchar16 wszContractNotify[1024];
} OrderRequest;

typedef struct {
    uint32_t dwSize;
    uint32_t dwTicket;
    uint32_t nErrno;
    wchar16 wszMsg[128];
    wchar16 wszQrCode[2048];
    uint32_t dwAmount;
    int64_t tExpireTime;
    uint32_t dwLive;
    wchar16 wszTraceId[33];
} OrderResponse2;
#pragma pack(pop)

enum { SDK_OK = 0, SDK_BAD_SIZE = 1, SDK_NOT_INITIALIZED = 2, SDK_UNPAID = 3, SDK_REFUSED = 4 };

static int initialized;

static void put_text(wchar16 *target, size_t size, const char *text)
{
    size_t i = 0;
    for (; text[i] && i + 1 < size; i++)
        target[i] = (wchar16)(unsigned char)text[i];
    target[i] = 0;
}

/* kernel32: the wrappers preload the SDK by path and ignore the result. */
void *LoadLibrary(const char *path) { (void)path; return NULL; }
void *LoadLibraryA(const char *path) { (void)path; return NULL; }
void *LoadLibraryW(const wchar16 *path) { (void)path; return NULL; }

/* 360Lysdk */
int SDK360_Init(const EnvInfo *envInfo)
{
    if (envInfo == NULL || envInfo->dwSize != sizeof(EnvInfo))
        return SDK_BAD_SIZE;
    initialized = 1;
    return SDK_OK;
}

int SDK360_UnInit(void)
{
    initialized = 0;
    return SDK_OK;
}

uint32_t SDK360_Pay(const OrderRequest *orderRequest, OrderResponse2 *orderResponse, void *payStatusCallback)
{
    (void)payStatusCallback;
    memset(orderResponse, 0, sizeof(OrderResponse2));
    orderResponse->dwSize = sizeof(OrderResponse2);
    if (!initialized)
        return orderResponse->nErrno = SDK_NOT_INITIALIZED;
    if (orderRequest == NULL || orderRequest->dwSize != sizeof(OrderRequest))
        return orderResponse->nErrno = SDK_BAD_SIZE;
    orderResponse->dwAmount = orderRequest->dwAmount;
    put_text(orderResponse->wszMsg, 128, "unpaid");
    return orderResponse->nErrno = SDK_UNPAID;
}

uint32_t SDK360_AsyncPay(const OrderRequest *orderRequest, void *orderResultCallback, void *payStatusCallback)
{
    (void)orderResultCallback;
    (void)payStatusCallback;
    if (!initialized)
        return SDK_NOT_INITIALIZED;
    return orderRequest != NULL && orderRequest->dwSize == sizeof(OrderRequest) ? SDK_UNPAID : SDK_BAD_SIZE;
}

int SDK360_CancelPay(uint32_t dwTicket)
{
    (void)dwTicket;
    return SDK_OK;
}

/* LYSDK2.dll */
int LYSDK_LidInit(const char *appInfo, void *loginListener, void *logoutListener)
{
    (void)appInfo;
    (void)loginListener;
    (void)logoutListener;
    initialized = 1;
    return SDK_OK;
}

int LYSDK_LidClose(void)
{
    initialized = 0;
    return SDK_OK;
}

int LYSDK_GetDeviceID(const char *appInfo, char *devicesId, int bufLen)
{
    (void)appInfo;
    if (devicesId != NULL && bufLen > 0)
        devicesId[0] = 0;
    return SDK_REFUSED;
}

int LYSDK_LidGetLoginStatus(char *loginInfo, int bufLen)
{
    if (loginInfo != NULL && bufLen > 0)
        loginInfo[0] = 0;
    return SDK_REFUSED;
}

int LYSDK_LidLogin(void *hwndParent) { (void)hwndParent; return SDK_REFUSED; }

int LYSDK_LidLogout(void) { return SDK_OK; }

int LYSDK_PayByToken(void *hwndParent, const char *prikey, const unsigned char *inParam, const char *token, char *outBuffer, int bufLen, void *payStatusCallback)
{
    (void)hwndParent; (void)prikey; (void)inParam; (void)token; (void)payStatusCallback;
    if (outBuffer != NULL && bufLen > 0)
        outBuffer[0] = 0;
    return SDK_UNPAID;
}

int LYSDK_PayByDeviceID(void *hwndParent, const char *prikey, const unsigned char *inParam, char *outBuffer, int bufLen, void *payStatusCallback)
{
    (void)hwndParent; (void)prikey; (void)inParam; (void)payStatusCallback;
    if (outBuffer != NULL && bufLen > 0)
        outBuffer[0] = 0;
    return SDK_UNPAID;
}
