/*
 * A stand-in for the video decoding library FFMPEG_Jarni.dll that FormEffectsVideo calls
 * (cdecl: Init, Open, Close, GetWidth, GetHeight, GetFrameLength, GotoFrame, GotoFrameAny,
 * GetFrame24bit, GetFrame24bitSize, GetFrameDurationUs). It decodes with Debian's FFmpeg
 * libraries (libavformat, libavcodec, libswscale, libavutil) and is built as
 * libFFMPEG_Jarni.so by ffmpeg.targets.
 *
 * One video is open at a time. Open scans the packets of the video stream once to index the
 * frames by presentation time, so frame numbers and the frame count are exact. GotoFrame
 * decodes frame n; GotoFrameAny decodes the nearest key frame at or before n. GetFrame24bit
 * copies the frame reached by the last Goto (or, after that, the next frame of the file) as
 * 24-bit pixels in DirectBitmap's layout: rows top to bottom, B,G,R bytes, each row padded
 * to a multiple of 4 bytes.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <libavformat/avformat.h>
#include <libavcodec/avcodec.h>
#include <libswscale/swscale.h>
#include <libavutil/imgutils.h>

typedef struct
{
	int64_t pts;
	int key;
} FrameEntry;

static AVFormatContext *g_fmt;
static AVCodecContext *g_dec;
static AVPacket *g_pkt;
static AVFrame *g_frame;
static struct SwsContext *g_sws;
static int g_stream = -1;
static int g_width, g_height, g_stride;
static FrameEntry *g_index;
static int64_t g_nFrames;
static uint8_t *g_bgr;       /* the decoded frame in DirectBitmap's layout */
static int g_haveFrame;      /* g_bgr holds a frame not yet handed out by GetFrame24bit */
static int g_eof;

void Init(void)
{
	av_log_set_level(AV_LOG_ERROR);
}

void Close(void)
{
	sws_freeContext(g_sws);
	g_sws = NULL;
	avcodec_free_context(&g_dec);
	avformat_close_input(&g_fmt);
	av_packet_free(&g_pkt);
	av_frame_free(&g_frame);
	free(g_index);
	g_index = NULL;
	free(g_bgr);
	g_bgr = NULL;
	g_nFrames = 0;
	g_width = g_height = g_stride = 0;
	g_stream = -1;
	g_haveFrame = 0;
}

static int CompareEntries(const void *a, const void *b)
{
	int64_t pa = ((const FrameEntry *)a)->pts, pb = ((const FrameEntry *)b)->pts;
	return pa < pb ? -1 : pa > pb;
}

/* Index of the first frame whose time is >= pts. */
static int64_t FrameOfPts(int64_t pts)
{
	int64_t lo = 0, hi = g_nFrames;
	while (lo < hi)
	{
		int64_t mid = (lo + hi) / 2;
		if (g_index[mid].pts < pts)
			lo = mid + 1;
		else
			hi = mid;
	}
	return lo;
}

/* Returns 0 on success, -1 if the file cannot be opened or has no decodable video. */
int Open(const char *filename)
{
	const AVCodec *codec = NULL;
	int64_t capacity = 0;

	Close();
	if (avformat_open_input(&g_fmt, filename, NULL, NULL) < 0)
		return -1;
	if (avformat_find_stream_info(g_fmt, NULL) < 0)
		goto fail;
	g_stream = av_find_best_stream(g_fmt, AVMEDIA_TYPE_VIDEO, -1, -1, &codec, 0);
	if (g_stream < 0 || codec == NULL)
		goto fail;
	g_dec = avcodec_alloc_context3(codec);
	if (g_dec == NULL || avcodec_parameters_to_context(g_dec, g_fmt->streams[g_stream]->codecpar) < 0
		|| avcodec_open2(g_dec, codec, NULL) < 0)
		goto fail;
	g_pkt = av_packet_alloc();
	g_frame = av_frame_alloc();
	if (g_pkt == NULL || g_frame == NULL)
		goto fail;

	/* frame index: one entry per video packet, sorted into presentation order */
	while (av_read_frame(g_fmt, g_pkt) >= 0)
	{
		if (g_pkt->stream_index == g_stream)
		{
			if (g_nFrames == capacity)
			{
				FrameEntry *grown;
				capacity = capacity ? 2 * capacity : 1024;
				grown = realloc(g_index, capacity * sizeof(FrameEntry));
				if (grown == NULL)
				{
					av_packet_unref(g_pkt);
					goto fail;
				}
				g_index = grown;
			}
			g_index[g_nFrames].pts = g_pkt->pts != AV_NOPTS_VALUE ? g_pkt->pts : g_pkt->dts;
			g_index[g_nFrames].key = (g_pkt->flags & AV_PKT_FLAG_KEY) != 0;
			g_nFrames++;
		}
		av_packet_unref(g_pkt);
	}
	if (g_nFrames == 0)
		goto fail;
	qsort(g_index, g_nFrames, sizeof(FrameEntry), CompareEntries);

	g_width = g_dec->width;
	g_height = g_dec->height;
	if (g_width < 1 || g_height < 1)
		goto fail;
	g_stride = 4 * ((g_width * 3 + 3) / 4);
	/* swscale may write up to 64 bytes past the last row with its vector code. */
	g_bgr = calloc((size_t)g_stride * g_height + 64, 1);
	if (g_bgr == NULL)
		goto fail;
	if (av_seek_frame(g_fmt, g_stream, g_index[0].pts, AVSEEK_FLAG_BACKWARD) < 0)
		av_seek_frame(g_fmt, -1, 0, AVSEEK_FLAG_BACKWARD | AVSEEK_FLAG_BYTE);
	avcodec_flush_buffers(g_dec);
	g_eof = 0;
	return 0;

fail:
	Close();
	return -1;
}

int GetWidth(void)
{
	return g_width;
}

int GetHeight(void)
{
	return g_height;
}

int64_t GetFrameLength(void)
{
	return g_nFrames;
}

int GetFrame24bitSize(void)
{
	return g_stride * g_height;
}

/* Duration of one frame in microseconds, from the stream's frame rate. */
int GetFrameDurationUs(void)
{
	AVRational rate;

	if (g_fmt == NULL)
		return 0;
	rate = g_fmt->streams[g_stream]->avg_frame_rate;
	if (rate.num <= 0 || rate.den <= 0)
		rate = g_fmt->streams[g_stream]->r_frame_rate;
	if (rate.num <= 0 || rate.den <= 0)
		return 40000;
	return (int)av_rescale(1000000, rate.den, rate.num);
}

/* Decodes the next frame into g_frame. Returns 0, or -1 at the end of the file. */
static int DecodeNext(void)
{
	for (;;)
	{
		int ret = avcodec_receive_frame(g_dec, g_frame);
		if (ret == 0)
			return 0;
		if (ret != AVERROR(EAGAIN))
			return -1;
		if (g_eof)
			return -1;
		if (av_read_frame(g_fmt, g_pkt) < 0)
		{
			g_eof = 1;
			avcodec_send_packet(g_dec, NULL); /* drain the frames still in the decoder */
			continue;
		}
		if (g_pkt->stream_index == g_stream)
			avcodec_send_packet(g_dec, g_pkt);
		av_packet_unref(g_pkt);
	}
}

static int64_t FramePts(void)
{
	return g_frame->best_effort_timestamp != AV_NOPTS_VALUE ? g_frame->best_effort_timestamp : g_frame->pts;
}

/* Converts g_frame into g_bgr (scaled to the stream's size if the frame differs). */
static void ConvertFrame(void)
{
	uint8_t *dst[4] = { g_bgr, NULL, NULL, NULL };
	int dstStride[4] = { g_stride, 0, 0, 0 };

	g_sws = sws_getCachedContext(g_sws, g_frame->width, g_frame->height, g_frame->format,
		g_width, g_height, AV_PIX_FMT_BGR24, SWS_BILINEAR, NULL, NULL, NULL);
	if (g_sws != NULL)
		sws_scale(g_sws, (const uint8_t * const *)g_frame->data, g_frame->linesize, 0, g_frame->height, dst, dstStride);
	g_haveFrame = 1;
}

static void SeekTo(int64_t pts)
{
	if (av_seek_frame(g_fmt, g_stream, pts, AVSEEK_FLAG_BACKWARD) < 0)
		av_seek_frame(g_fmt, g_stream, g_index[0].pts, AVSEEK_FLAG_BACKWARD);
	avcodec_flush_buffers(g_dec);
	g_eof = 0;
}

/* The nearest key frame at or before frame n. */
static int64_t KeyFrameBefore(int64_t n)
{
	while (n > 0 && !g_index[n].key)
		n--;
	return n;
}

/* Decodes exactly frame n. Returns n, or -1 if n is outside the file or cannot be decoded. */
int64_t GotoFrame(int64_t n)
{
	int64_t key, target;
	int attempt;

	if (g_fmt == NULL || n < 0 || n >= g_nFrames)
		return -1;
	target = g_index[n].pts;
	key = KeyFrameBefore(n);
	/* If the seek lands after the frame, start again from an earlier key frame, at last from
	   the start of the file, where the first frame decoded is taken as frame 0. */
	for (attempt = 0; attempt < 3; attempt++)
	{
		int first = 1;
		SeekTo(g_index[key].pts);
		while (DecodeNext() == 0)
		{
			int64_t pts = FramePts();
			if (first && pts > target && key > 0)
				break;
			first = 0;
			if (pts >= target)
			{
				ConvertFrame();
				return n;
			}
		}
		key = attempt == 0 && key > 0 ? KeyFrameBefore(key - 1) : 0;
	}
	return -1;
}

/* Decodes the nearest key frame at or before frame n. Returns its frame number, or -1. */
int64_t GotoFrameAny(int64_t n)
{
	if (g_fmt == NULL || n < 0 || n >= g_nFrames)
		return -1;
	SeekTo(g_index[KeyFrameBefore(n)].pts);
	if (DecodeNext() != 0)
		return -1;
	ConvertFrame();
	return FrameOfPts(FramePts());
}

/* Copies the current frame into data (GetFrame24bitSize bytes) and moves on, so the next call
   gives the following frame. Returns 0, or -1 when there is no frame left. */
int GetFrame24bit(uint8_t *data)
{
	if (g_fmt == NULL)
		return -1;
	if (!g_haveFrame)
	{
		if (DecodeNext() != 0)
			return -1;
		ConvertFrame();
	}
	memcpy(data, g_bgr, (size_t)g_stride * g_height);
	g_haveFrame = 0;
	return 0;
}
